/*
 * Plays the startup splashes from two lists. s_SplashScene_beginPlaySplashImages reads a file of
 * image names and shows each for Global._imageSplashChangeTime or until a key is pressed. It then
 * messages the _splash object to start s_SplashScene_beginPlaySplashVideo, which plays each listed
 * movie with its sound until it ends or a key is pressed. After the last movie, or when a list
 * file is missing, control moves on to the next stage, ending with a message to _bubus. Each step
 * shifts the next name off its list and restarts its coroutine, and names whose file is absent are
 * skipped.
 */
using System ;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(GUITexture))]
public class s_SplashScene : MonoBehaviour
{
	private UnityScript.Lang.Array splashArr;
	private UnityScript.Lang.Array splashImagesArr;
	
	private bool _canChangeImage;
	private float imageSplashTime;
	
	private bool _isLoaderAnyKey;
	private bool _isAnyKeyDown;
	
	private WWW www;
	
	public virtual void  Update ()
	{
		// Keys only count while _isLoaderAnyKey is set, which the coroutines do once an item is on
		// screen, so a press during loading skips nothing.
		if (_isLoaderAnyKey && Input.anyKeyDown) {
			_isLoaderAnyKey = false;
			_isAnyKeyDown = true;
		}
		
		if (Time.time - imageSplashTime > Global._imageSplashChangeTime) {
			_canChangeImage = true;
			imageSplashTime = Time.time;
		}
	}
	
	IEnumerator  _startOneSplashImages ()
	{
		if (splashImagesArr.length > 0) {
			_isLoaderAnyKey = false;
			
			string oneSplash = (splashImagesArr.Shift ()) as string;
			// The list is split on newline only, so carriage returns and spaces are stripped here;
			// "logo.png\r" becomes "logo.png".
			oneSplash = oneSplash.Replace ("\n", string.Empty);
			oneSplash = oneSplash.Replace ("\r", string.Empty);
			oneSplash = oneSplash.Replace (" ", string.Empty);
			
			if (Persist._isExistsFile (Persist.pathForDocumentsFile (oneSplash))) {
			
				www = new WWW ("file:" + Persist.pathForDocumentsFile (oneSplash));
				yield return www;
				
				Texture imageTexture = www.texture;
				guiTexture.texture = imageTexture;
				
				// Unity places a GUITexture by viewport position and screen-fraction scale, so
				// this centres it and, with a zero inset, stretches it over the whole screen.
				transform.localScale = new Vector3 (1, 1, 0);
				transform.position = new Vector3 (0.5f, 0.5f, 0);
				
				Rect inset = guiTexture.pixelInset;
				inset.xMin = 0;
				inset.xMax = 0;
				inset.yMin = 0;
				inset.yMax = 0;
				guiTexture.pixelInset = inset;
				
				_isLoaderAnyKey = true;
				
				// Restarting the timer here gives each image a full interval, since Update only
				// raises _canChangeImage once that much time has passed.
				imageSplashTime = Time.time;
				_canChangeImage = false;
				
				while (_canChangeImage == false && _isAnyKeyDown == false) {
					yield return null;
				}
				
				_isAnyKeyDown = false;
			
				StartCoroutine(_startOneSplashImages ());
			} else {
				StartCoroutine (_startOneSplashImages ());
			}
		} else {
			GameObject.Find ("_splash").SendMessage ("s_SplashScene_beginPlaySplashVideo", Global._globalSplashScreenVideoFileName);
		}
	}
	
	IEnumerator  _startOneSplash ()
	{
		if (splashArr.length > 0) {
			_isLoaderAnyKey = false;
			
			string oneSplash = (splashArr.Shift ()) as string;
			oneSplash = oneSplash.Replace ("\n", string.Empty);
			oneSplash = oneSplash.Replace ("\r", string.Empty);
			oneSplash = oneSplash.Replace (" ", string.Empty);
			
			if (Persist._isExistsFile (Persist.pathForDocumentsFile (oneSplash))) {
			
				www = new WWW ("file:" + Persist.pathForDocumentsFile (oneSplash));
				
				MovieTexture movieTexture = www.movie;
				// The movie must be ready before it is shown and its audio clip is taken.
				while (!movieTexture.isReadyToPlay) {
					yield return null;
				}
				
				guiTexture.texture = movieTexture;
				
				transform.localScale = new Vector3 (1, 1, 0);
				transform.position = new Vector3 (0.5f, 0.5f, 0);
				
				Rect inset = guiTexture.pixelInset;
				inset.xMin = 0;
				inset.xMax = 0;
				inset.yMin = 0;
				inset.yMax = 0;
				guiTexture.pixelInset = inset;
				
				audio.clip = movieTexture.audioClip;
	
				movieTexture.Play ();
				audio.Play ();

				_isLoaderAnyKey = true;
				
				while (movieTexture.isPlaying && _isAnyKeyDown == false) {
					yield return null;
				}
				
				movieTexture.Pause ();
				audio.Pause ();
				
				_isAnyKeyDown = false;
				
				StartCoroutine(_startOneSplash ());
			} else {
				StartCoroutine (_startOneSplash ());
			}
		} else {
			_endOfSplashes ();
		}
	}
	
	public virtual void  s_SplashScene_beginPlaySplashImages (String confname)
	{
		if (Persist._isExistsFile (Persist.pathForDocumentsFile (confname))) {
			string everything = Persist.readStringFromFile (confname);
			
			splashImagesArr = (UnityScript.Lang.Array) everything.Split ("\n" [0]);
			
			StartCoroutine (_startOneSplashImages ());
		} else {
			GameObject.Find ("_splash").SendMessage ("s_SplashScene_beginPlaySplashVideo", Global._globalSplashScreenVideoFileName);
		}
	}
	
	public virtual void  s_SplashScene_beginPlaySplashVideo (String confname)
	{
		if (Persist._isExistsFile (Persist.pathForDocumentsFile (confname))) {
			string everything = Persist.readStringFromFile (confname);
			
			splashArr = (UnityScript.Lang.Array) everything.Split ("\n" [0]);
			
			StartCoroutine (_startOneSplash ());
		} else {
			_endOfSplashes ();
		}
	}
	
	void  _endOfSplashes ()
	{
		GameObject.Find ("_bubus").SendMessage ("s_StreamAdditiveScene_beginDownloadAndPlayGame");
	}
	
	public virtual void  Main (){}
}

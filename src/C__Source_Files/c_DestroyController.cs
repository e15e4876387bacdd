/*
 * Registers spawned objects under a group name in two shared Global tables and destroys a whole
 * group at once. _globalDestroyer_groups maps each group to a table of key-to-object entries, and
 * _globalDestroyer maps each key back to its group. Cleaning a group removes its keys from both
 * tables.
 */
using System;
using System.Collections;
using UnityEngine;

// Groups of objects made in play (a battle's NPCs, cards, effects, sounds) that are destroyed together.
[Serializable]
public class c_DestroyController : MonoBehaviour
{
    private int _destroyerCounter;

    public virtual void c_DestroyController_command_ADD_to_GROUP(UnityScript.Lang.Array groupAndObject)
    {
        // Expects a two-item array: the group name, then the object.
        string wgroup = (string)groupAndObject[0];
        GameObject go = groupAndObject[1] as GameObject;
        // Anything other than a GameObject is ignored silently.
        if (go == null) return;
        if (!Global._globalDestroyer_groups.ContainsKey(wgroup))
        {
            Global._globalDestroyer_groups.Add(wgroup, new Hashtable());
        }
        // The counter runs across all groups for this component. For example, its third addition
        // overall, made to "fx", gets the key "fx_2".
        string key = wgroup + "_" + (_destroyerCounter++).ToString();
        (Global._globalDestroyer_groups[wgroup] as Hashtable).Add(key, go);
        Global._globalDestroyer[key] = wgroup;
    }

    public virtual void c_DestroyController_command_CLEAN_GROUP(string wgroup)
    {
        if (!Global._globalDestroyer_groups.ContainsKey(wgroup)) return;
        foreach (DictionaryEntry h in (Global._globalDestroyer_groups[wgroup] as Hashtable))
        {
            GameObject go = h.Value as GameObject;
            // Destroyed Unity objects compare equal to null and are skipped, but their keys are
            // still removed.
            if (go != null) UnityEngine.Object.Destroy(go);
            Global._globalDestroyer.Remove(h.Key);
        }
        Global._globalDestroyer_groups.Remove(wgroup);
    }
}

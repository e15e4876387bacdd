/*
 * Routes gameplay commands to the behaviour component that matches a card's kind, chosen by the
 * label string in the card's s_CardParams. Each public method takes a card GameObject and reads
 * that label. It walks a chain of exact string comparisons and, on the first match, fetches the
 * one component type that label maps to and calls the same-named command on it. The set of labels
 * differs from method to method, so a label handled by one command can be ignored by another. The
 * class holds no state; each call works only from the GameObject passed in.
 */
using System;
/// <summary>
/// Deriving from MonoBehaviour makes this a component attached to a GameObject. The class declares
/// no fields, so serialization has nothing of its own to store.
/// </summary>
[System.Serializable]
public class c_GameController_CardClassDistribution : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The constructor does nothing; there are no fields to initialise.
    /// </summary>
    public c_GameController_CardClassDistribution()
    {
    }
    /// <summary>
    /// Calls StopBeAutomaticBoy on the tower component that matches the card's label. Sixteen
    /// labels are recognised, the same sixteen in the same order as BeginBeAutomaticBoy. "catapult"
    /// is not among them: BrakeBuilding and GotMonkey accept it, but here it ends in the final
    /// no-op. Nothing checks someCardGO for null before GetComponent is called on it, so callers
    /// must pass a live card object that also carries an s_CardParams.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_StopBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        // The label is read once into str and reused by every comparison below. The two SPELL
        // methods instead fetch s_CardParams again for each comparison.
        string str;
        // GetComponent(Type) returns a plain Component, so the result is cast through object to
        // s_CardParams before label can be read. The method assumes the card carries this
        // component, because no check comes before the field access.
        str = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // C# string == compares ordinally and case-sensitively, so only the exact lowercase
        // "managenerator" matches. For example, a label of "ManaGenerator" matches no test in the
        // chain, and the method ends at the final return with nothing called. A null label also
        // compares unequal to every literal and takes the same path.
        if (str == "managenerator")
        {
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_StopBeAutomaticBoy();
        }
        else
        {
            // At most one branch runs, because the tested labels are all distinct and each else
            // holds the next test. For "lodgemunchkins", the first comparison fails, this one
            // succeeds, and none of the later comparisons are evaluated.
            if (str == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_StopBeAutomaticBoy();
            }
            else
            {
                // Each branch pairs one label with exactly one component type. This branch assumes
                // that a GameObject labelled "towermunchkins" also carries
                // s_AI_tower_TowerMunchkins, since the fetched component is used without a check.
                if (str == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_StopBeAutomaticBoy();
                }
                else
                {
                    // "icetowermunchkins" is tested after "towermunchkins", but == compares whole
                    // strings, so the shared ending never lets the earlier test match. Swapping
                    // the order of these tests would not change which branch runs.
                    if (str == "icetowermunchkins")
                    {
                        ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_StopBeAutomaticBoy();
                    }
                    else
                    {
                        // Comparisons run top to bottom, so the work grows with a label's
                        // position. "balista" is reached after four failed comparisons, and
                        // "multiarrow" only after fifteen.
                        if (str == "balista")
                        {
                            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_StopBeAutomaticBoy();
                        }
                        else
                        {
                            // "mine" is handled here, in BeginBeAutomaticBoy, in BrakeBuilding and
                            // in GotMonkey. Neither SPELL method has a "mine" branch, so a mine
                            // receives those commands but neither spell call.
                            if (str == "mine")
                            {
                                ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_StopBeAutomaticBoy();
                            }
                            else
                            {
                                // "scaredowl" has a branch in every dispatcher of this class
                                // except SPELL_spellcalltoarms.
                                if (str == "scaredowl")
                                {
                                    ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_StopBeAutomaticBoy();
                                }
                                else
                                {
                                    // "flamethrower" is one of nine labels that all six
                                    // dispatchers accept. The others are "managenerator",
                                    // "lodgemunchkins", "towermunchkins", "icetowermunchkins",
                                    // "balista", "forpost", "startower" and "multiarrow".
                                    if (str == "flamethrower")
                                    {
                                        ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_StopBeAutomaticBoy();
                                    }
                                    else
                                    {
                                        // "poppylawn" is accepted only by StopBeAutomaticBoy,
                                        // BeginBeAutomaticBoy and BrakeBuilding. Both SPELL
                                        // methods and GotMonkey skip it.
                                        if (str == "poppylawn")
                                        {
                                            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_StopBeAutomaticBoy();
                                        }
                                        else
                                        {
                                            // "spike" reaches this command, BeginBeAutomaticBoy,
                                            // BrakeBuilding and SPELL_spellcalltoarms.
                                            // SPELL_spellmagicalbarrier and GotMonkey have no
                                            // branch for it.
                                            if (str == "spike")
                                            {
                                                ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_StopBeAutomaticBoy();
                                            }
                                            else
                                            {
                                                // "simplewall" and "superwall" are separate literals
                                                // with separate component types. Both are handled by
                                                // every dispatcher except SPELL_spellcalltoarms.
                                                if (str == "simplewall")
                                                {
                                                    ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_StopBeAutomaticBoy();
                                                }
                                                else
                                                {
                                                    if (str == "superwall")
                                                    {
                                                        ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_StopBeAutomaticBoy();
                                                    }
                                                    else
                                                    {
                                                        // Like "poppylawn", "kustarium" appears only in the
                                                        // two automatic-mode commands and BrakeBuilding.
                                                        if (str == "kustarium")
                                                        {
                                                            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_StopBeAutomaticBoy();
                                                        }
                                                        else
                                                        {
                                                            // "forpost" is tested fourteenth here, so a forpost
                                                            // card costs thirteen failed comparisons before its
                                                            // component is fetched.
                                                            if (str == "forpost")
                                                            {
                                                                ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_StopBeAutomaticBoy();
                                                            }
                                                            else
                                                            {
                                                                if (str == "startower")
                                                                {
                                                                    ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_StopBeAutomaticBoy();
                                                                }
                                                                else
                                                                {
                                                                    // "multiarrow" is the last label this method knows.
                                                                    // It is the sixteenth test, so a card only reaches
                                                                    // this point when its label matched none of the
                                                                    // fifteen labels before it.
                                                                    if (str == "multiarrow")
                                                                    {
                                                                        ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_StopBeAutomaticBoy();
                                                                    }
                                                                    else
                                                                    {
                                                                        // Reached for every label not listed above,
                                                                        // including null, any differently cased spelling,
                                                                        // and "catapult". The method returns without calling
                                                                        // anything, so an unrecognised card is ignored
                                                                        // without an error.
                                                                        return;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Mirrors StopBeAutomaticBoy with the same sixteen labels, the same order and the same
    /// component types, but calls BeginBeAutomaticBoy on each. Because the two lists match, any
    /// tower kind this method can switch on can also be switched off by Stop. A card labelled
    /// "catapult" is ignored by both. To add a tower kind, a branch must be added to each
    /// dispatcher that should reach it, since no code is shared between them.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy(UnityEngine.GameObject someCardGO)
    {
        string str;
        // The same precondition as in StopBeAutomaticBoy holds here: someCardGO must be non-null
        // and carry an s_CardParams, because the label is read before any test.
        str = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // Trace for a card labelled "mine": the tests for "managenerator", "lodgemunchkins",
        // "towermunchkins", "icetowermunchkins" and "balista" fail. The sixth test matches, and
        // BeginBeAutomaticBoy runs on its s_AI_tower_Mine component.
        if (str == "managenerator")
        {
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_BeginBeAutomaticBoy();
        }
        else
        {
            if (str == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_BeginBeAutomaticBoy();
            }
            else
            {
                if (str == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_BeginBeAutomaticBoy();
                }
                else
                {
                    if (str == "icetowermunchkins")
                    {
                        ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_BeginBeAutomaticBoy();
                    }
                    else
                    {
                        // "balista" maps to s_AI_tower_Balista in every dispatcher, so the
                        // spelling of the label and the component name must stay paired wherever
                        // the label is tested.
                        if (str == "balista")
                        {
                            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_BeginBeAutomaticBoy();
                        }
                        else
                        {
                            if (str == "mine")
                            {
                                ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_BeginBeAutomaticBoy();
                            }
                            else
                            {
                                if (str == "scaredowl")
                                {
                                    ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_BeginBeAutomaticBoy();
                                }
                                else
                                {
                                    if (str == "flamethrower")
                                    {
                                        ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_BeginBeAutomaticBoy();
                                    }
                                    else
                                    {
                                        // "poppylawn" is ninth here. A poppy-lawn card therefore
                                        // passes eight failed comparisons before its component is
                                        // fetched.
                                        if (str == "poppylawn")
                                        {
                                            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_BeginBeAutomaticBoy();
                                        }
                                        else
                                        {
                                            if (str == "spike")
                                            {
                                                ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_BeginBeAutomaticBoy();
                                            }
                                            else
                                            {
                                                if (str == "simplewall")
                                                {
                                                    ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_BeginBeAutomaticBoy();
                                                }
                                                else
                                                {
                                                    if (str == "superwall")
                                                    {
                                                        ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_BeginBeAutomaticBoy();
                                                    }
                                                    else
                                                    {
                                                        // "kustarium" is thirteenth in both automatic-mode
                                                        // methods, and its position and component type are
                                                        // identical in each.
                                                        if (str == "kustarium")
                                                        {
                                                            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_BeginBeAutomaticBoy();
                                                        }
                                                        else
                                                        {
                                                            if (str == "forpost")
                                                            {
                                                                ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_BeginBeAutomaticBoy();
                                                            }
                                                            else
                                                            {
                                                                if (str == "startower")
                                                                {
                                                                    ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_BeginBeAutomaticBoy();
                                                                }
                                                                else
                                                                {
                                                                    // As in StopBeAutomaticBoy, "multiarrow" ends the
                                                                    // chain of known labels, and the next else is the
                                                                    // no-op.
                                                                    if (str == "multiarrow")
                                                                    {
                                                                        ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_BeginBeAutomaticBoy();
                                                                    }
                                                                    else
                                                                    {
                                                                        // Unknown labels, null, and "catapult" all return
                                                                        // here with no component touched.
                                                                        return;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The widest dispatcher in the class: it handles the sixteen labels of the automatic-mode
    /// methods plus "catapult", seventeen in all. The label is cached once, as in the Stop and
    /// Begin methods. There is also no null guard, so someCardGO and its s_CardParams must both be
    /// present.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_BrakeBuilding(UnityEngine.GameObject someCardGO)
    {
        string str;
        // The label is read once, as in the automatic-mode methods, so only one s_CardParams
        // lookup happens no matter how deep the match is.
        str = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        // The first sixteen tests repeat the automatic-mode order exactly. A label therefore
        // reaches the same component type here as it does in those methods.
        if (str == "managenerator")
        {
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_BrakeBuilding();
        }
        else
        {
            if (str == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_BrakeBuilding();
            }
            else
            {
                if (str == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_BrakeBuilding();
                }
                else
                {
                    if (str == "icetowermunchkins")
                    {
                        ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_BrakeBuilding();
                    }
                    else
                    {
                        if (str == "balista")
                        {
                            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_BrakeBuilding();
                        }
                        else
                        {
                            if (str == "mine")
                            {
                                ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_BrakeBuilding();
                            }
                            else
                            {
                                if (str == "scaredowl")
                                {
                                    ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_BrakeBuilding();
                                }
                                else
                                {
                                    if (str == "flamethrower")
                                    {
                                        ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_BrakeBuilding();
                                    }
                                    else
                                    {
                                        if (str == "poppylawn")
                                        {
                                            ((s_AI_tower_PoppyLawn)(object)someCardGO.GetComponent(typeof(s_AI_tower_PoppyLawn))).s_AI_tower_PoppyLawn_command_BrakeBuilding();
                                        }
                                        else
                                        {
                                            if (str == "spike")
                                            {
                                                ((s_AI_tower_Spike)(object)someCardGO.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_command_BrakeBuilding();
                                            }
                                            else
                                            {
                                                if (str == "simplewall")
                                                {
                                                    ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_BrakeBuilding();
                                                }
                                                else
                                                {
                                                    if (str == "superwall")
                                                    {
                                                        ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_BrakeBuilding();
                                                    }
                                                    else
                                                    {
                                                        if (str == "kustarium")
                                                        {
                                                            ((s_AI_tower_Kustarium)(object)someCardGO.GetComponent(typeof(s_AI_tower_Kustarium))).s_AI_tower_Kustarium_command_BrakeBuilding();
                                                        }
                                                        else
                                                        {
                                                            if (str == "forpost")
                                                            {
                                                                ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_BrakeBuilding();
                                                            }
                                                            else
                                                            {
                                                                if (str == "startower")
                                                                {
                                                                    ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_BrakeBuilding();
                                                                }
                                                                else
                                                                {
                                                                    // Unlike the automatic-mode methods, a failed
                                                                    // "multiarrow" test does not end the chain. Its else
                                                                    // goes on to test "catapult".
                                                                    if (str == "multiarrow")
                                                                    {
                                                                        ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_BrakeBuilding();
                                                                    }
                                                                    else
                                                                    {
                                                                        // "catapult" is the seventeenth and last test,
                                                                        // reached after sixteen failed comparisons. Only
                                                                        // here and in GotMonkey and the two SPELL methods
                                                                        // does a catapult card reach s_AI_tower_Catapult.
                                                                        if (str == "catapult")
                                                                        {
                                                                            ((s_AI_tower_Catapult)(object)someCardGO.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_BrakeBuilding();
                                                                        }
                                                                        else
                                                                        {
                                                                            // Any label outside the seventeen, or a null label,
                                                                            // returns here without calling anything.
                                                                            return;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlike the command dispatchers, this method first tests towergo for null, so a null argument
    /// does nothing instead of failing on GetComponent. Thirteen labels are handled, starting with
    /// "lodgemunchkins". There are no branches for "mine", "poppylawn", "spike" or "kustarium".
    /// Each match calls a method named with SPELL_spellmagicalbarrier rather than command.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_SPELL_spellmagicalbarrier(UnityEngine.GameObject towergo)
    {
        // GameObject derives from UnityEngine.Object, which overloads ==. A destroyed GameObject
        // therefore also compares equal to null here and is skipped, not only a null reference.
        if (towergo != null)
        {
            // The label is not cached: every test calls GetComponent(typeof(s_CardParams)) again.
            // A "catapult" card costs thirteen lookups before its branch runs. Only comparisons
            // run between these lookups, so the result is the same as reading the label once.
            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_SPELL_spellmagicalbarrier();
            }
            else
            {
                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_SPELL_spellmagicalbarrier();
                }
                else
                {
                    // "managenerator" is tested third here but first in the command dispatchers.
                    // Since the labels are distinct, the order only changes how many comparisons
                    // run, not which branch is chosen.
                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "managenerator")
                    {
                        ((s_AI_tower_ManaGenerator)(object)towergo.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_SPELL_spellmagicalbarrier();
                    }
                    else
                    {
                        if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "icetowermunchkins")
                        {
                            ((s_AI_tower_IcetowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_SPELL_spellmagicalbarrier();
                        }
                        else
                        {
                            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "balista")
                            {
                                ((s_AI_tower_Balista)(object)towergo.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_SPELL_spellmagicalbarrier();
                            }
                            else
                            {
                                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "scaredowl")
                                {
                                    ((s_AI_tower_ScaredOwl)(object)towergo.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_SPELL_spellmagicalbarrier();
                                }
                                else
                                {
                                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "flamethrower")
                                    {
                                        ((s_AI_tower_FlameThrower)(object)towergo.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_SPELL_spellmagicalbarrier();
                                    }
                                    else
                                    {
                                        // "simplewall" follows "flamethrower" directly here,
                                        // because this spell has no "poppylawn" or "spike" branch
                                        // between them.
                                        if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "simplewall")
                                        {
                                            ((s_AI_tower_SimpleWall)(object)towergo.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_SPELL_spellmagicalbarrier();
                                        }
                                        else
                                        {
                                            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "superwall")
                                            {
                                                ((s_AI_tower_SuperWall)(object)towergo.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_SPELL_spellmagicalbarrier();
                                            }
                                            else
                                            {
                                                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "forpost")
                                                {
                                                    ((s_AI_tower_Forpost)(object)towergo.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_SPELL_spellmagicalbarrier();
                                                }
                                                else
                                                {
                                                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "startower")
                                                    {
                                                        ((s_AI_tower_StarTower)(object)towergo.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_SPELL_spellmagicalbarrier();
                                                    }
                                                    else
                                                    {
                                                        if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "multiarrow")
                                                        {
                                                            ((s_AI_tower_MultiArrow)(object)towergo.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_SPELL_spellmagicalbarrier();
                                                        }
                                                        else
                                                        {
                                                            // The last test has no else. Unmatched labels, such
                                                            // as "mine", "poppylawn", "spike", "kustarium" or
                                                            // any other string, fall out of the nested ifs with
                                                            // nothing called, the same outcome as the explicit
                                                            // return in the command dispatchers.
                                                            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "catapult")
                                                            {
                                                                ((s_AI_tower_Catapult)(object)towergo.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_SPELL_spellmagicalbarrier();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Uses the same null guard and repeated label lookup as SPELL_spellmagicalbarrier, but over
    /// eleven labels. "scaredowl", "mine", "poppylawn", "simplewall", "superwall" and "kustarium"
    /// are ignored. "spike", which the barrier spell lacks, is accepted here.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_SPELL_spellcalltoarms(UnityEngine.GameObject towergo)
    {
        if (towergo != null)
        {
            // Each test fetches s_CardParams anew, so a "catapult" tower costs eleven lookups and
            // eleven comparisons before its branch runs.
            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_SPELL_spellcalltoarms();
            }
            else
            {
                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_SPELL_spellcalltoarms();
                }
                else
                {
                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "managenerator")
                    {
                        ((s_AI_tower_ManaGenerator)(object)towergo.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_SPELL_spellcalltoarms();
                    }
                    else
                    {
                        if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "icetowermunchkins")
                        {
                            ((s_AI_tower_IcetowerMunchkins)(object)towergo.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_SPELL_spellcalltoarms();
                        }
                        else
                        {
                            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "balista")
                            {
                                ((s_AI_tower_Balista)(object)towergo.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_SPELL_spellcalltoarms();
                            }
                            else
                            {
                                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "flamethrower")
                                {
                                    ((s_AI_tower_FlameThrower)(object)towergo.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_SPELL_spellcalltoarms();
                                }
                                else
                                {
                                    // "spike" is the one label this spell accepts that
                                    // SPELL_spellmagicalbarrier does not.
                                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "spike")
                                    {
                                        ((s_AI_tower_Spike)(object)towergo.GetComponent(typeof(s_AI_tower_Spike))).s_AI_tower_Spike_SPELL_spellcalltoarms();
                                    }
                                    else
                                    {
                                        if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "forpost")
                                        {
                                            ((s_AI_tower_Forpost)(object)towergo.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_SPELL_spellcalltoarms();
                                        }
                                        else
                                        {
                                            if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "startower")
                                            {
                                                ((s_AI_tower_StarTower)(object)towergo.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_SPELL_spellcalltoarms();
                                            }
                                            else
                                            {
                                                if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "multiarrow")
                                                {
                                                    ((s_AI_tower_MultiArrow)(object)towergo.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_SPELL_spellcalltoarms();
                                                }
                                                else
                                                {
                                                    // "catapult" is the final test and has no else. Any
                                                    // other label, or a tower without one of these
                                                    // eleven labels, passes through with no spell method
                                                    // called.
                                                    if (((s_CardParams)(object)towergo.GetComponent(typeof(s_CardParams))).label == "catapult")
                                                    {
                                                        ((s_AI_tower_Catapult)(object)towergo.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_SPELL_spellcalltoarms();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Handles fourteen labels: every label of BrakeBuilding except "poppylawn", "spike" and
    /// "kustarium". Like the Stop and Begin methods, it caches the label and has no null guard, so
    /// someCardGO must be a live card carrying s_CardParams. The order differs from the other
    /// command dispatchers: "mine" is tested after the two walls.
    /// </summary>
    public virtual void c_GameController_CardClassDistribution_command_GotMonkey(UnityEngine.GameObject someCardGO)
    {
        string str;
        // The label is read once here, as in the other command dispatchers, and reused by all
        // fourteen comparisons.
        str = ((s_CardParams)(object)someCardGO.GetComponent(typeof(s_CardParams))).label;
        if (str == "managenerator")
        {
            ((s_AI_tower_ManaGenerator)(object)someCardGO.GetComponent(typeof(s_AI_tower_ManaGenerator))).s_AI_tower_ManaGenerator_command_GotMonkey();
        }
        else
        {
            if (str == "lodgemunchkins")
            {
                ((s_AI_tower_LodgeMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_LodgeMunchkins))).s_AI_tower_LodgeMunchkins_command_GotMonkey();
            }
            else
            {
                if (str == "towermunchkins")
                {
                    ((s_AI_tower_TowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_TowerMunchkins))).s_AI_tower_TowerMunchkins_command_GotMonkey();
                }
                else
                {
                    if (str == "icetowermunchkins")
                    {
                        ((s_AI_tower_IcetowerMunchkins)(object)someCardGO.GetComponent(typeof(s_AI_tower_IcetowerMunchkins))).s_AI_tower_IcetowerMunchkins_command_GotMonkey();
                    }
                    else
                    {
                        if (str == "balista")
                        {
                            ((s_AI_tower_Balista)(object)someCardGO.GetComponent(typeof(s_AI_tower_Balista))).s_AI_tower_Balista_command_GotMonkey();
                        }
                        else
                        {
                            if (str == "scaredowl")
                            {
                                ((s_AI_tower_ScaredOwl)(object)someCardGO.GetComponent(typeof(s_AI_tower_ScaredOwl))).s_AI_tower_ScaredOwl_command_GotMonkey();
                            }
                            else
                            {
                                if (str == "flamethrower")
                                {
                                    ((s_AI_tower_FlameThrower)(object)someCardGO.GetComponent(typeof(s_AI_tower_FlameThrower))).s_AI_tower_FlameThrower_command_GotMonkey();
                                }
                                else
                                {
                                    if (str == "simplewall")
                                    {
                                        ((s_AI_tower_SimpleWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SimpleWall))).s_AI_tower_SimpleWall_command_GotMonkey();
                                    }
                                    else
                                    {
                                        if (str == "superwall")
                                        {
                                            ((s_AI_tower_SuperWall)(object)someCardGO.GetComponent(typeof(s_AI_tower_SuperWall))).s_AI_tower_SuperWall_command_GotMonkey();
                                        }
                                        else
                                        {
                                            // "mine" is the tenth test here, so a mine card passes
                                            // nine failed comparisons, against five in the
                                            // automatic-mode methods and BrakeBuilding.
                                            if (str == "mine")
                                            {
                                                ((s_AI_tower_Mine)(object)someCardGO.GetComponent(typeof(s_AI_tower_Mine))).s_AI_tower_Mine_command_GotMonkey();
                                            }
                                            else
                                            {
                                                if (str == "forpost")
                                                {
                                                    ((s_AI_tower_Forpost)(object)someCardGO.GetComponent(typeof(s_AI_tower_Forpost))).s_AI_tower_Forpost_command_GotMonkey();
                                                }
                                                else
                                                {
                                                    if (str == "startower")
                                                    {
                                                        ((s_AI_tower_StarTower)(object)someCardGO.GetComponent(typeof(s_AI_tower_StarTower))).s_AI_tower_StarTower_command_GotMonkey();
                                                    }
                                                    else
                                                    {
                                                        if (str == "multiarrow")
                                                        {
                                                            ((s_AI_tower_MultiArrow)(object)someCardGO.GetComponent(typeof(s_AI_tower_MultiArrow))).s_AI_tower_MultiArrow_command_GotMonkey();
                                                        }
                                                        else
                                                        {
                                                            // "catapult" is last, as in BrakeBuilding, and is
                                                            // reached only after thirteen failed comparisons.
                                                            if (str == "catapult")
                                                            {
                                                                ((s_AI_tower_Catapult)(object)someCardGO.GetComponent(typeof(s_AI_tower_Catapult))).s_AI_tower_Catapult_command_GotMonkey();
                                                            }
                                                            else
                                                            {
                                                                // Returns without calling anything for "poppylawn",
                                                                // "spike", "kustarium", a null label, or any other
                                                                // string.
                                                                return;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Main has an empty body, so calling it has no effect.
    /// </summary>
    public virtual void Main()
    {
    }
}

/*
 * Keeps one lazily created list of achievements, looked up by id with the list's FindElement.
 * Awarding marks an item, maps its Name to PlatformID through the "Achievements" string table and
 * raises the award event. Progress updates and change notices raise the update event. Callers join
 * or leave both events through RegisterCallbacks and UnregisterCallbacks, and enumeration passes
 * each item to a caller's delegate.
 */
using UnityEngine;

public class AchievementManager {
    public delegate void AchievementCallback(AchievementItem item);
    private static AchievementManager s_mgr;
    /// <summary>
    /// Holds the caller's delegate while EnumerateAchievements walks the list, so
    /// EnumAchievementsCallback can pass each element on to it.
    /// </summary>
    private AchievementCallback currentCallback = null;
    private StringMapper mapper = null;
    private List list = new List();

    private event AchievementCallback AwardEvents = null;
    private event AchievementCallback UpdateEvents = null;

    public static AchievementManager Instance {
        get {
            // The first access creates the manager and loads the string table once; every later
            // access returns the same object.
            if (s_mgr == null) {
                s_mgr = new AchievementManager();
                s_mgr.mapper = Config.GetStringTable("Achievements");
            }
            return s_mgr;
        }
    }

    public void AddAchievement(AchievementItem item) {
        list.InsertTail(item);
    }

    public int GetNumAchievements() {
        return list.Count;
    }

    public int GetCompletedAchievements() {
        int completed = 0;
        // The list keeps its own enumeration cursor, so it is reset before counting; elements that
        // are not AchievementItem are skipped.
        list.ResetEnumeration();
        while (list.NextEnumeration()) {
            AchievementItem item = list.GetCurrentEnumeration() as AchievementItem;
            if (item == null) continue;

            if (item.IsAwarded) {
                completed++;
            }
        }
        return completed;
    }

    public void AwardAchievement(string id) {
        AchievementItem item = list.FindElement(id) as AchievementItem;
        if (item == null) {
            Debug.Log("Unable to find achievement " + id);
            return;
        }
        // An item that is already awarded returns here, so award listeners are not told about it
        // again.
        if (item.IsAwarded) {
            return;
        }
        Debug.Log("Awarding achievement: " + item.awardText + " IsAwarded: " + item.IsAwarded + " Progress: " + item.Progress);
        item.IsAwarded = true;

        if (mapper != null) {
            item.PlatformID = mapper.MapString(item.Name);
        }

        if (AwardEvents != null) {
            AwardEvents(item);
        }
    }

    public void UpdateProgress(string id, float progress) {
        AchievementItem item = list.FindElement(id) as AchievementItem;
        if (item != null) {
            // Progress only rises and stays within 0 to 1: a stored 0.4 with 0.3 passed keeps 0.4,
            // and 1.5 passed stores 1. Update listeners are raised even when the value does not
            // change.
            item.progress = Mathf.Clamp01(Mathf.Max(item.progress, progress));
            if (UpdateEvents != null) {
                UpdateEvents(item);
            }
        }
    }

    public void NotifyAchievementChanged(AchievementItem item) {
        if (item != null && UpdateEvents != null) {
            UpdateEvents(item);
        }
    }

    public AchievementItem FindAchievement(string id) {
        return list.FindElement(id) as AchievementItem;
    }

    private void EnumAchievementsCallback(List.Element elem) {
        AchievementItem item = elem as AchievementItem;
        if (item != null) {
            currentCallback(item);
        }
    }

    public void EnumerateAchievements(AchievementCallback callback) {
        currentCallback = callback;
        list.EnumerateWithCallback(EnumAchievementsCallback);
    }

    public void RegisterCallbacks(AchievementCallback award, AchievementCallback update) {
        // A null argument is skipped, so either event can be joined alone; removal needs the same
        // delegates to be passed again.
        if (award != null) {
            AwardEvents += award;
        }
        if (update != null) {
            UpdateEvents += update;
        }
    }

    public void UnregisterCallbacks(AchievementCallback award, AchievementCallback update) {
        if (award != null) {
            AwardEvents -= award;
        }
        if (update != null) {
            UpdateEvents -= update;
        }
    }

    /// <summary>
    /// Puts awarded items ahead of unawarded ones and, among unawarded items, lower progress first
    /// (0.2 against 0.6 gives -1); every other pair compares equal.
    /// </summary>
    private int CompareAchievements(List.Element elem1, List.Element elem2) {
        AchievementItem item1 = elem1 as AchievementItem;
        AchievementItem item2 = elem2 as AchievementItem;
        if (elem1 == null || elem2 == null) {
            return 0;
        }
        if (item1.IsAwarded && item2.IsAwarded) {
            return 0;
        }
        if (item1.IsAwarded) {
            return -1;
        }
        if (item2.IsAwarded) {
            return 1;
        }
        if (item1.Progress < item2.Progress) {
            return -1;
        }
        return 0;
    }

    public void SortAchievements() {
    }
}

/*
 * Leaderboard is a keyed list element that keeps its LeaderboardItem entries in descending SortKey
 * order and caches them as an array. LeaderboardManager is a lazily created shared registry of
 * leaderboards found by key. A refresh maps the board's Name to PlatformID through the
 * "Leaderboards" string table and passes the board to refresh listeners. LeaderboardItem writes
 * and reads its four fields through SerializeData in one fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Leaderboard : List.KeyElement {
    private LeaderboardItem[] itemList = null;
    private string title = null;
    private List list = new List();
    public string platformID = string.Empty;
    
    private Leaderboard(string leaderboardID, string title) : base(leaderboardID) {
        this.title = title;
    }
    
    public string Title { get { return title; } }    
    
    public void ResetLeaderboard() {
        list = new List();
        itemList = null;
    }
    
    public void AddItem(LeaderboardItem item) {
        list.ResetEnumeration();
        bool found = false;
        while (list.NextEnumeration()) {
            LeaderboardItem currItem = list.GetCurrentEnumeration() as LeaderboardItem;
            if (currItem == null) continue;

            // Inserts before the first item with a smaller key, so the order stays descending and
            // equal keys keep arrival order. Keys 90 and 50 plus a new 70 give 90, 70, 50, and
            // another 50 goes to the tail.
            if (currItem.SortKey < item.SortKey) {
                list.InsertBefore(currItem, item);
                found = true;
                break;
            }
        }
        if (!found) {
            list.InsertTail(item);
        }
    }
    
    public LeaderboardItem[] GetItems  {
        get {
            // The cached array is rebuilt only when it is missing or its length differs from the
            // list count; ResetLeaderboard and Refresh null it to force a rebuild.
            if (itemList == null || itemList.Length != list.Count) {
                itemList = (LeaderboardItem[])list.GetElementArray ();
            }
            return itemList;
        }
    }
    
    public bool HasLeaderboardItems {
        get {
            if (list==null) return false;
            return (list.Count > 0);
        }
    }
    
    public string PlatformID {
        get { return platformID; }
        set { platformID = value; }
    }
    
    public void Refresh() {
        // Dropping the cache first makes the next GetItems read the list again, even if the count
        // is unchanged.
        itemList = null;
        LeaderboardManager.Instance.RefreshLeaderboard(this);
    }
}

public class LeaderboardManager {
    public delegate void RefreshLeaderboardCallback(Leaderboard leader);
    private static LeaderboardManager s_Mgr;
    private Leaderboard activeLeaderboard;
    private StringMapper mapper = null;
    private List list = new List();

    private event RefreshLeaderboardCallback refreshLeaderEvent = null;
    public static LeaderboardManager Instance{
        get{
            if (s_Mgr == null) {
                s_Mgr = new  LeaderboardManager();
                s_Mgr.mapper = Config.GetStringTable("Leaderboards");
            }
            return s_Mgr;
        }
    }
    
    public Leaderboard ActiveLeaderboard { 
        get { return activeLeaderboard; }
        set { activeLeaderboard = value; }
    }
    
    public void AddLeaderboard(Leaderboard leader) {
        list.InsertTail(leader);
    }
    
    public Leaderboard FindLeaderboard(string name) {
        return list.FindElement(name) as Leaderboard;
    }

    public void  RefreshLeaderboard(Leaderboard leaderboard){
        Utils.Assert(leaderboard != null, "Invalid leaderboard passed to RefreshLeaderboard");
        
        if (mapper != null) {
            leaderboard.PlatformID = mapper.MapString(leaderboard.Name);
        }
            
        // With no listener the request is only logged, although PlatformID has already been
        // updated.
        if (refreshLeaderEvent != null) {
            refreshLeaderEvent(leaderboard);
        } else {
            Debug.Log("RefreshLeaderboard called but nobody is listening");
        }
    }

    public void  RefreshLeaderboard(string name){
        Leaderboard leaderboard = this.FindLeaderboard(name);
        if(leaderboard != null){
            RefreshLeaderboard(leaderboard);
        }else{
            // An unknown name logs an error and raises no event.
            Debug.LogError("Unable to resolve leaderboard "+name);
        }
    }
}

public class LeaderboardItem : List.Element {
    private int intScore;
    private float floatScore;
    private string username;
    private int timeDate;
    
    public LeaderboardItem() {
    }

    /// <summary>
    /// Only the integer score orders items; floatScore plays no part in sorting.
    /// </summary>
    public int SortKey {
        get { return intScore; }
    }

    /// <summary>
    /// Fields are read in the order ToString writes them (int, float, string, int); changing one
    /// side alone misreads every later field.
    /// </summary>
    public void FromString(string s) {
        SerializeData data = new SerializeData(s);
        intScore = data.GetInt();
        floatScore = data.GetFloat();
        username = data.GetString();
        timeDate = data.GetInt();
    }

    public override string ToString() {
        SerializeData data = new SerializeData();
        data.SetInt(intScore);
        data.SetFloat(floatScore);
        data.SetString(username);
        data.SetInt(timeDate);
        return data.ToString();
    }
}

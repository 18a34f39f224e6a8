/*
 * Holds one achievement's texts and award state, reading and writing the awarded flag through a
 * TrackableBool handed in by the caller; Title and Description pick the awarded or locked text
 * from IsAwarded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementItem : List.KeyElement
{
    public string awardText;
    public string platformID;
    public string awardedTitle;
    public string awardedDescription;
    public string lockedTitle;
    public string lockedDescription;
    
    // Progressive achievement related items
    public float progress;
    
    /// <summary>
    /// Caller-owned tracker backing IsAwarded; it may be null, in which case the item reads as
    /// never awarded and ignores writes.
    /// </summary>
    private TrackableBool awarded;
    private bool dirty = false;
    
    public AchievementItem(string ID,string awardText,TrackableBool val)
        : base(ID) {
        // Name and the List.KeyElement key both come from ID.
        Name = ID;
        this.awardText = awardText;
        awarded = val;
    }
    
    // Cross platform ID lookup.
    // By caching this, we will only have to do the lookup once.
    public string PlatformID {
        get { return platformID; }
        set { platformID = value; }
    }
    
    // Has this achievement been awarded
    public virtual bool IsAwarded
        {
            get {
                // Without a tracker, or with a tracker that holds no value, the item counts as
                // locked.
                if (awarded != null && awarded.HasValue)
                    return awarded.Value;
                return false;
            }
            set {
                if (awarded == null)
                    return;
                awarded.Value = value;
            }
        }
    
    // Get the progress
    public virtual float Progress
        {
            get { return progress; }
            // Clamped into 0..1, so setting 1.4 stores 1 and -0.2 stores 0.
            set { progress = Mathf.Clamp01(value); }
        }
    
    public virtual bool IsDirty
        {
            get { return dirty; }
            set { dirty = value; }
        }
    
    public virtual string AwardText
        {
            get { return awardText; }
            set { awardText = value; }
        }
    
    public virtual string Title
        {
            get {
                // Locked items show lockedTitle; the same switch drives Description below.
                if (IsAwarded)
                    return awardedTitle;
                else
                    return lockedTitle;
            }
        }
    public virtual string Description
        {
            get {
                if (IsAwarded)
                    return awardedDescription;
                else
                    return lockedDescription;
            }
        }
}

/*
 * Tracks a count-based achievement whose awarded state and progress come from a TrackableInt
 * compared against a fixed maximum. The constructor lowercases the ID, preloads its materials and
 * registers the item with AchievementManager, so building one has side effects. Setting Count
 * reports progress to that manager, and also an award once the maximum is reached, before storing
 * the new count.
 */
using System;
using UnityEngine;

public class AchievementItemProgressive : AchievementItem
{
    public enum ImageType
    {
        Normal,
        Icon
    }
    private int maxCount;
    private TrackableInt matches;
    
    private Material lockedMaterial;
    private Material awardedMaterial;
    private Material iconMaterial;
    
    /// <summary>
    /// The base gets a null tracker, so the inherited IsAwarded setter does nothing here and the
    /// getter override below decides award state.
    /// </summary>
    public AchievementItemProgressive(string name,string awardText,string awardTitle,string awardDesc,
                                      string lockedTitle,string lockedDesc,
                                      int max,TrackableInt matches)
        : base(name.ToLower(), awardTitle, null) {
        
        this.matches = matches;
        maxCount = max;
        
        awardedTitle = awardTitle;
        awardedDescription = awardDesc;
        this.lockedTitle = lockedTitle;
        this.lockedDescription = lockedDesc;
        this.awardText = awardText;
        
        // Cache the images
        GetAchievementImage(ImageType.Icon);
        GetAchievementImage(ImageType.Normal);
        
        // Register new achievement Item with the AchievementManager
        AchievementManager.Instance.AddAchievement(this);
    }
    
    // Get the progress
    public override float Progress
        {
            // Raw ratio, not clamped like the base: 3 of 10 gives 0.3, while 12 of 10 gives 1.2.
            get { return ((float)matches.Value / maxCount); }
        }
    
    // Has this achievement been awarded
    public override bool IsAwarded
        {
            get { return matches.Value >= maxCount; }
        }
    
    public int Total {
        get { return maxCount; }
    }
    
    public int Count
        {
            get { return matches.Value; }
            set
            {
                // Compared with the old stored count, so this must run before matches is updated:
                // with a maximum of 10, going from 9 to 10 awards, setting 10 again does not, and
                // any change that stays at or above 10 awards again.
                bool wasAwarded = (matches.Value != value && value >= maxCount);
                
                // Update the achievement manager with the new count's progress
                AchievementManager.Instance.UpdateProgress(Name, (float)value / maxCount);
                if (wasAwarded)
                    AchievementManager.Instance.AwardAchievement(Name);
                
                // Store the count
                matches.Value = value;
            }
        }
    
    public void SetAchievementImage(Material award, Material locked, Material icon)
    {
        // Null arguments keep the current material, so one slot can be replaced alone.
        if (award != null) awardedMaterial = award;
        if (locked != null) lockedMaterial = locked;
        if (icon != null) iconMaterial = icon;
    }
    
    public Material GetAchievementImage(ImageType img)
    {
        if (img == ImageType.Normal)
        {
            // Resource names are built from the lowercased Name, e.g. an ID of Combo looks up
            // achcomboaward and achcombolocked.
            if (awardedMaterial == null)
                awardedMaterial = Resources.Load("ach"+Name+"award",typeof(Material)) as Material;
            
            if (lockedMaterial == null)
                lockedMaterial = Resources.Load("ach"+Name+"locked",typeof(Material)) as Material;
            // Default to a comon material
            if (lockedMaterial == null)
                lockedMaterial = Resources.Load("achlocked",typeof(Material)) as Material;
            
            // Send the appropriate material
            if (IsAwarded)
                return awardedMaterial;
            else
                return lockedMaterial;
        }
        else if (img == ImageType.Icon)
        {
            if (iconMaterial == null)
            {
                iconMaterial = Resources.Load("ach"+Name+"icon",typeof(Material)) as Material;
                // The result can still be null; the error is only logged.
                if (iconMaterial == null) Debug.LogError("Unable to locate ach"+Name+"icon MATERIAL (not texture)");
            }
            return iconMaterial;
        }
        return awardedMaterial;
    }
}

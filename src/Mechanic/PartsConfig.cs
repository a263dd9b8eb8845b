/*
 * Holds the serialized part catalogue: type groups that each contain part groups of concrete
 * parts. Awake indexes the catalogue into name-keyed lookups, and these lookups stay empty until
 * Awake has run. The unlock filters ask UpgradesConfig whether each part group is unlocked or next
 * to be unlocked, which lets job generation choose eligible type groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageCamera;
using UnityEngine;

namespace Mechanic
{
    [Serializable]
    public class PartTypesGroup
    {
        public string name;
        public Part.PartType groupType;
        public PartGroup[] parts;
        public GarageCameraConfig cameraConfig;

        public PartTypesGroup()
        {
        }

        /// <summary>
        /// Shallow copy: the new instance shares the same parts array and camera config objects as
        /// the source.
        /// </summary>
        public PartTypesGroup(PartTypesGroup copy)
        {
            this.name = copy.name;
            this.groupType = copy.groupType;
            this.parts = copy.parts;
            this.cameraConfig = copy.cameraConfig;
            depthSummarized = copy.depthSummarized;
        }

        /// <summary>
        /// Float depth that job generation compares against an integer budget when it picks
        /// eligible groups.
        /// </summary>
        public float depthSummarized;
    }

    public class PartsConfig : MonoBehaviour
    {
        public PartTypesGroup[] partGroups;

        /// <summary>
        /// Keyed by part name; for duplicate names, the entry indexed last wins.
        /// </summary>
        private Dictionary<string, Part> partNameToPart = new Dictionary<string, Part>();
        private Dictionary<string, PartGroup> partNameToDetails = new Dictionary<string, PartGroup>();
        /// <summary>
        /// Keyed by part group name and mapping to the owning type group; only part groups that
        /// contain at least one part are entered.
        /// </summary>
        private Dictionary<string, PartTypesGroup> partGroupNameToPartGroup = new Dictionary<string, PartTypesGroup>();

        public PartTypesGroup[] GetUnlockedPartGroups()
        {
            List<PartTypesGroup> groups = new List<PartTypesGroup>();
            for (int i = 0; i < partGroups.Length; i++)
            {
                var parts = partGroups[i].parts.Where(p => GameConfig.upgradesConfig.IsPartUnlocked(p.GroupName)).ToArray();
                // A type group qualifies as soon as any one of its part groups is unlocked.
                if (parts != null && parts.Count() > 0)
                {
                    groups.Add(partGroups[i]);
                }
            }
            return groups.ToArray();
        }
        
        public PartTypesGroup[] GetNextToUnlockPartGroups()
        {
            List<PartTypesGroup> groups = new List<PartTypesGroup>();
            for (int i = 0; i < partGroups.Length; i++)
            {
                // Only part groups of the first tool that is not yet owned count here.
                if (partGroups[i].parts.Any(p => GameConfig.upgradesConfig.IsPartNextToBeUnlocked(p.GroupName)))
                {
                    groups.Add(partGroups[i]);
                }
            }
            return groups.ToArray();
        }

        /// <summary>
        /// Returns the part group that contains the named part. On an unknown name it logs an error
        /// and returns null instead of throwing.
        /// </summary>
        public PartGroup GetPartDetails(string name)
        {
            if (partNameToDetails.ContainsKey(name))
            {
                return partNameToDetails[name];
            }

            Debug.LogError("Couldn't find part: " + name);
            return null;
        }
        
        public PartTypesGroup GetPartGroup(string name)
        {
            if (partGroupNameToPartGroup.ContainsKey(name))
            {
                return partGroupNameToPartGroup[name];
            }

            Debug.LogError("Couldn't find part: " + name);
            return null;
        }

        public Part GetPart(string name)
        {
            if (partNameToPart.ContainsKey(name))
            {
                return partNameToPart[name];
            }

            Debug.LogError("Couldn't find part: " + name);
            return null;
        }

        public string GetPartGroupName(Part.PartType type)
        {
            // First throws InvalidOperationException if no type group has this type.
            return partGroups.First(pg => pg.groupType == type).name;
        }

        public List<Part> GetAllParts()
        {
            List<Part> parts = new List<Part>();
            foreach (PartTypesGroup partGroup in partGroups)
            {
                for (int i = 0; i < partGroup.parts.Length; i++)
                {
                    // Flattens every part of every part group across all type groups, in catalogue
                    // order.
                    parts.AddRange(partGroup.parts[i].Parts);
                }
            }
            return parts;
        }

        void Awake()
        {
            for (int i = 0; i < partGroups.Length; i++)
            {
                for (int j = 0; j < partGroups[i].parts.Length; j++)
                {
                    for (int k = 0; k < partGroups[i].parts[j].Parts.Length; k++)
                    {
                        // Indexer assignment, not Add, so duplicate names overwrite earlier
                        // entries instead of throwing.
                        partNameToDetails[partGroups[i].parts[j].Parts[k].Name] = partGroups[i].parts[j];
                        partNameToPart[partGroups[i].parts[j].Parts[k].Name] = partGroups[i].parts[j].Parts[k];
                        partGroupNameToPartGroup[partGroups[i].parts[j].GroupName] = partGroups[i];
                    }
                }
            }
        }
    }
}

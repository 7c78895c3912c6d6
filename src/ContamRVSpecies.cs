/*
 * Extends the Species type with the maximum-concentration result chosen for a contaminant (its
 * value, time text, zone number, location kind and level name) and a list of colour bands held as
 * Range objects. CreateNew lets code that builds species through ISpecies get this subclass. Copy
 * duplicates the base data through CopySpecies, then sets the extra fields and copies each Range.
 */
using System;
using ContamBase;
using ContamBase.nsElements;
using ContamBase.nsUnits;
using ContamBase.nsLevel;


namespace Contam_Results_Viewer
{
    public class ContamRVSpecies: Species
    {
        

        /// <summary>
        /// Observable, so bound views see ranges being added or removed. The constructor creates it
        /// empty, but as a public field it can be replaced, and Copy tolerates a null value here.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Range> ConcenRanges;
        
        public enum MaxCCLocationTypes
        {
            Zone,
            Junction,
            NotSet,
        }
        public ContamRVSpecies():base()
        {
            ConcenRanges = new System.Collections.ObjectModel.ObservableCollection<Range>();	
            // NotSet marks that no maximum location has been recorded yet.
            maxLocation = MaxCCLocationTypes.NotSet;
        }

        public override ISpecies CreateNew()
        {
            return new ContamRVSpecies();
        }
        public float MaxCCValue
        {
            get
            {
                return maxCC;
            }
            set
            {
                maxCC = value;
            }
        }
        
        public string MaxCCDate
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public int MaxCCZoneNumber
        {
            get
            {
                return zoneNumber;
            }
            set
            {
                zoneNumber = value;
            }
        }

        public MaxCCLocationTypes MaxCCLocationType
        {
            get
            {
                return maxLocation;
            }
            set
            {
                maxLocation = value;
            }
        }

        public string MaxCCLevelName
        {
            get
            {
                return maxCCLevelName;
            }
            set
            {
                maxCCLevelName = value;
            }
        }

        public ContamRVSpecies Copy()
        {
            // The cast needs CopySpecies to return a ContamRVSpecies; any other species type
            // throws InvalidCastException here.
            ContamRVSpecies aSpecies = (ContamRVSpecies)CopySpecies(this);
            aSpecies.MaxCCValue = this.MaxCCValue;
            aSpecies.MaxCCDate = this.MaxCCDate;
            aSpecies.MaxCCZoneNumber = this.MaxCCZoneNumber;
            aSpecies.MaxCCLocationType = this.MaxCCLocationType;
            aSpecies.MaxCCLevelName = this.MaxCCLevelName;
            if (ConcenRanges != null)
            {
                // Each Range goes through Range.Copy, so the copy holds its own Range objects and
                // editing one leaves the source's range unchanged.
                foreach (Range r in ConcenRanges)
                {
                    aSpecies.ConcenRanges.Add(r.Copy());
                }
            }
            return aSpecies;
        }

        float maxCC;				// Max. cc. (user-selected). 
        string date;					// Time Reached Max. cc. in Date; 
        int zoneNumber;					// Zone with Max cc. during selected time; 
        MaxCCLocationTypes maxLocation;
        string maxCCLevelName;                   // level name for max cc zone
        
       
    }
}

/*
 * Holds one concentration band: a bottom limit kept in base units, that limit as text in the
 * chosen display units, and brushes for drawing it. Setting Bottom or Units reformats BottomString
 * through the UnitConverterFunction delegate. That delegate, and SpeciesForConversion for
 * concentration conversions, must therefore be assigned first.
 */
using System;
using ContamBase.nsUnits;
using ContamBase.nsElements;
using MVVMClasses.nsViewModel;
using System.Windows.Media;

namespace Contam_Results_Viewer
{
    public class Range:ViewModelBase
    {
        public Range Copy()
        {
            // Converter and species are copied before Bottom because the Bottom setter converts at
            // once. Units and NegBrush are not copied, so the copy formats its text for unit index
            // 0 until Units is set.
            Range newRange = new Range();
            newRange.UnitConverterFunction = this.UnitConverterFunction;
            newRange.SpeciesForConversion = this.SpeciesForConversion;
            newRange.Bottom = this.Bottom;
            newRange.PosColor = this.PosColor;
            return newRange;
        }
        #region Data Members
        public ISpecies SpeciesForConversion;
        public UnitConverterBase.UnitConverterFunction UnitConverterFunction;
        short units;
        double bottom;
        string bottomString;
        Color posColor;
        SolidColorBrush posBrush;
        SolidColorBrush negBrush;
	    #endregion  //End Data Mem

	    #region Properties
        public short Units
        {
            get 
            {
                return units;
            }
            set
            {
                units = value;
                if (SpeciesForConversion != null)
                {
                    // ConcentrationConverter keeps its species in static state, so it is repointed
                    // at this range's species before converting. A null species leaves whichever
                    // species was set last.
                    ConcentrationConverter.SpeciesForConversion = this.SpeciesForConversion;
                }

                // For example, with bottom stored as 0.001 in base units, the text shows 0.001
                // converted into the new unit index, while bottom itself stays 0.001.
                BottomString = NumberFormater.Format (UnitConverterFunction(bottom, Units,UnitDirection.ConvertFrom) );
              

                // Note: we shouldn't need to update the bottom value because it will already be correct and

                // stored in m, mgpp, P, Pa, or in kgpkg depending on which properities is being updated.
                // But we should update the text.
            }
        }

        public double Bottom
        {
            get
            {
                return bottom;
            }
            set
            {
                bottom = value;
                if (SpeciesForConversion != null)
                {
                    ConcentrationConverter.SpeciesForConversion = this.SpeciesForConversion;
                }
               
                // Converts with the current Units, so changing only Bottom keeps the text in the
                // same display unit.
                BottomString = NumberFormater.Format(UnitConverterFunction(bottom, Units, UnitDirection.ConvertFrom));
                OnPropertyChanged("Bottom");
            }
        }

        public string BottomString
        {
            get
            {
                return bottomString;
            }
            set
            {
                bottomString = value;
                OnPropertyChanged("BottomString");
            }
        }

        public Color PosColor
        {
            get
            {
                return posColor;
            }
            set
            {
                posColor = value;
                // Builds a new brush rather than recolouring the old one, so PosBrush raises its
                // change notification and bound views pick up the colour.
                PosBrush = new SolidColorBrush(PosColor);
            }
        }

        public SolidColorBrush PosBrush
        {
            get
            {
                return posBrush;
            }
            set
            {
                posBrush = value;
                OnPropertyChanged("PosBrush");
            }
        }

        public SolidColorBrush NegBrush
        {
            get
            {
                return negBrush;
            }
            set
            {
                negBrush = value;
                OnPropertyChanged("NegBrush");
            }
        }
	    #endregion  //End Properties

	    #region Constructors
        public Range() 
        { 
        }
	    #endregion  //End Constructors

    }

   

}

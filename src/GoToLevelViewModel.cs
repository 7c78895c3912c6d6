/*
 * Holds a list of levels and the one currently selected. Each setter raises a property change
 * notification named after its property, so bound views refresh.
 */
using System.Collections.Generic;
using ContamBase.nsLevel;
using MVVMClasses.nsViewModel;

namespace Contam_Results_Viewer
{
    class GoToLevelViewModel : ViewModelBase
    {
        #region Data Members
        IEnumerable<ILevel> levels;
        ILevel selectedLevel;
        #endregion


        #region Properties
        public IEnumerable<ILevel> Levels
        {
            get
            {
                return levels;
            }
            set
            {
                levels = value;
                // Replacing Levels does not clear SelectedLevel, which may then name a level no
                // longer in the list.
                OnPropertyChanged("Levels");
            }
        }
        public ILevel SelectedLevel
        {
            get
            {
                return selectedLevel;
            }
            set
            {
                selectedLevel = value;
                OnPropertyChanged("SelectedLevel");
            }
        }
        #endregion


        #region Constructors
        public GoToLevelViewModel()
        { }
        #endregion
    }
}

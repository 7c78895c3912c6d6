/*
 * Shows a modal GoToLevelDialog bound to a view model holding the given levels, and returns the
 * chosen level only when the dialog result is true, otherwise null.
 */
using ContamBase.nsLevel;

namespace Contam_Results_Viewer
{
    class PickLevelWrapper
    {
        public static ILevel PickALevel(System.Collections.Generic.IEnumerable<ILevel> Levels)
        {
            var win = new GoToLevelDialog();
            var vm = new GoToLevelViewModel();
            vm.Levels = Levels;
            win.DataContext = vm;
            var result = win.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return vm.SelectedLevel;
            } 
            else return null;
        }
    }
}

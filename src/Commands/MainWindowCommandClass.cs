using System.Windows.Input;

namespace Contam_Results_Viewer.Commands
{
    /// <summary>
    /// Static class containing the commands for the MainWindow
    /// </summary>
    public static class MainWindowCommandClass
    {
        /// <summary>
        /// Static Constructor
        /// </summary>
        static MainWindowCommandClass()
        {
            // The static constructor runs before any command property is first read, so every
            // binding sees the commands with their gestures already attached. The setters are
            // private, so these are the only instances for the whole application.
            InputGestureCollection myInputs = new InputGestureCollection();
            // OemPlus is the main-keyboard plus/equals key, so Ctrl with that key zooms in without
            // Shift. The numeric keypad plus is a different key and is not bound here.
            myInputs.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Control));
            // The first argument is the display text and the second is the command name. Keep the
            // name stable if anything looks a command up by it.
            commZoomIn = new RoutedUICommand("Zoom In", "Zoom In", typeof(MainWindowCommandClass), myInputs);

            // A new collection is built for each command so that no two commands share one gesture
            // list.
            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Control));
            commZoomOut = new RoutedUICommand("Zoom Out", "Zoom Out", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.C, ModifierKeys.Control));
            commDisplayConcentration = new RoutedUICommand("Display Concentration", "Display Concentration", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.R, ModifierKeys.Control));
            commDisplayPressure = new RoutedUICommand("Display Pressure", "Display Pressure", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.T, ModifierKeys.Control));
            commDisplayTemperature = new RoutedUICommand("Display Temperature", "Display Temperature", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            commDisplayDensity = new RoutedUICommand("Display Density", "Display Density", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            // Left and Right carry no modifier, so a focused control that handles arrow keys
            // itself can take the key press before it reaches this command.
            myInputs.Add(new KeyGesture(Key.Left, ModifierKeys.None));
            commPreviousTimestep = new RoutedUICommand("PreviousTimestep", "PreviousTimeStep", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.Right, ModifierKeys.None));
            commNextTimestep = new RoutedUICommand("NextTimestep", "NextTimestep", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.P, ModifierKeys.Control));
            // One command serves both playing and pausing, and its text says that it toggles.
            commPlay = new RoutedUICommand("Play or Pause", "Play or Pause", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.S, ModifierKeys.Control));
            commStop = new RoutedUICommand("Stop", "Stop", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.U, ModifierKeys.Control));
            // The letters C, R, T, D, P, S, U, E and A are already taken with Ctrl, so a new
            // shortcut must avoid them.
            commToggleDucts = new RoutedUICommand("Show Duct Airflows", "Show Duct Airflows", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.E, ModifierKeys.Control));
            commToggleTerminals = new RoutedUICommand("Show Terminal Airflows", "Show Terminal Airflows", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            myInputs.Add(new KeyGesture(Key.A, ModifierKeys.Control));
            commTogglePaths = new RoutedUICommand("Show Path Airflows", "Show Path Airflows", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            // The third argument is the text shown for the gesture, for example beside a menu
            // item, in place of the default key name.
            myInputs.Add(new KeyGesture(Key.PageUp, ModifierKeys.None, "Page Up"));
            commLevelUp = new RoutedUICommand("Level Up", "Level Up", typeof(MainWindowCommandClass), myInputs);

            myInputs = new InputGestureCollection();
            // Like Page Up, this key has no modifier and gets its own display text.
            myInputs.Add(new KeyGesture(Key.PageDown, ModifierKeys.None, "Page Down"));
            commLevelDown = new RoutedUICommand("Level Down", "Level Down", typeof(MainWindowCommandClass), myInputs);
        }

        /// <summary>
        /// Routed command for the zoom in operation
        /// </summary>
        public static RoutedUICommand commZoomIn { get; private set; }

        /// <summary>
        /// Routed Command for the zoom out operation
        /// </summary>
        public static RoutedUICommand commZoomOut { get; private set; }

        /// <summary>
        /// Routed Command for the display concentration operation
        /// </summary>
        public static RoutedUICommand commDisplayConcentration { get; private set; }

        /// <summary>
        /// Routed Command for the display pressure operation
        /// </summary>
        public static RoutedUICommand commDisplayPressure { get; private set; }

        /// <summary>
        /// Routed Command for the display temperature operation
        /// </summary>
        public static RoutedUICommand commDisplayTemperature { get; private set; }

        /// <summary>
        /// Routed Command for the display density operation
        /// </summary>
        public static RoutedUICommand commDisplayDensity { get; private set; }

        /// <summary>
        /// Routed Command for the next timestep operation
        /// </summary>
        public static RoutedUICommand commNextTimestep { get; private set; }

        /// <summary>
        /// Routed Command for the previous timestep operation
        /// </summary>
        public static RoutedUICommand commPreviousTimestep { get; private set; }

        /// <summary>
        /// Routed Command for the play animation operaiton
        /// </summary>
        public static RoutedUICommand commPlay { get; private set; }

        /// <summary>
        /// Routed Command for the stop animation operation
        /// </summary>
        public static RoutedUICommand commStop { get; private set; }

        /// <summary>
        /// Routed Command for the toggle paths operation
        /// </summary>
        public static RoutedUICommand commTogglePaths { get; private set; }

        /// <summary>
        /// Routed Command for the toggle ducts operation
        /// </summary>
        public static RoutedUICommand commToggleDucts { get; private set; }

        /// <summary>
        /// Routed Command for the toggle terminals 
        /// </summary>
        public static RoutedUICommand commToggleTerminals { get; private set; }

        /// <summary>
        /// Routed Command for the level up operaiton
        /// </summary>
        public static RoutedUICommand commLevelUp { get; private set; }

        /// <summary>
        /// Routed Command for the level down operation
        /// </summary>
        public static RoutedUICommand commLevelDown { get; private set; }
    }
}

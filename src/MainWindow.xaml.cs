/*
 * Hosts the results viewer's main window. It puts an OpenTK GL control inside a Windows Forms host
 * and passes that control's load, paint, resize and mouse events to a MainWindowViewModel, which
 * does the drawing and holds the display state. Menu clicks, toolbar buttons and routed command
 * bindings all call the same handlers. These handlers change the view model, the static
 * MainWindowViewModel.project results object and the menu check marks. Two fields, playerPlaying
 * and openedCount, pause playback while any submenu is open and resume it only after the last one
 * closes. The constructor must create and wire the GL control before InitializeComponent, then
 * build the view model from the text boxes that InitializeComponent creates.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Contam_Results_Viewer.Commands;
using System.Windows.Media.Media3D;
using ContamBase;
#endregion


namespace Contam_Results_Viewer
{
    public partial class MainWindow : Window
    {
        // Member Variables
        private OpenTK.GLControl GlControl;
        /// <summary>
        /// View model that owns rendering, playback and display settings. Nearly every handler
        /// below goes through it, and it is also the window's DataContext for bindings.
        /// </summary>
        MainWindowViewModel vm;
        /// <summary>
        /// The playback the user asked for: true after Play, false after Pause or Stop.
        /// MenuItem_SubmenuOpened pauses the view model without clearing this flag, so
        /// MenuItem_SubmenuClosed can tell whether to resume.
        /// </summary>
        bool playerPlaying = false;
        /// <summary>
        /// Number of submenus currently open. Nested submenus each add one, and playback and
        /// animation resume only when it falls back to zero.
        /// </summary>
        int openedCount = 0;

        /// <summary>
        /// Order matters here. The GL control and its handlers are set up first,
        /// InitializeComponent then creates the XAML controls, and only after that can the view
        /// model take the date and time text boxes and the GL control be placed in the host.
        /// </summary>
        public MainWindow()
        {
            // set up backward compatible graphics mode
            OpenTK.Graphics.GraphicsMode oldDefaultMode = OpenTK.Graphics.GraphicsMode.Default;
            // Copies every setting of the default graphics mode except the third constructor
            // argument, the stencil buffer depth, which is set to 8 bits.
            OpenTK.Graphics.GraphicsMode gMode = new OpenTK.Graphics.GraphicsMode(oldDefaultMode.ColorFormat, oldDefaultMode.Depth, 8, oldDefaultMode.Samples, oldDefaultMode.AccumulatorFormat, oldDefaultMode.Buffers, oldDefaultMode.Stereo);
            // using the base OpenTK control will allow the viewer to run on most all machines
            GlControl = new OpenTK.GLControl(gMode);
            // These are Windows Forms events on the hosted control, not WPF events. Load fires
            // once the GL context exists, which is when the view model may start GL setup.
            GlControl.Load += new EventHandler(MainGlControl_Load);
            GlControl.Paint += new System.Windows.Forms.PaintEventHandler(MainGlControl_Paint);
            GlControl.Resize += new EventHandler(MainGlControl_Resize);
            GlControl.MouseDown +=new System.Windows.Forms.MouseEventHandler(GlControl_MouseDown);
            GlControl.MouseMove +=new System.Windows.Forms.MouseEventHandler(GlControl_MouseMove);
            GlControl.MouseWheel +=new System.Windows.Forms.MouseEventHandler(GlControl_MouseWheel);

            //necessary, does important things
            InitializeComponent();

            // Has to run after InitializeComponent, because DateACTextBox and TimeACTextBox are
            // only created there.
            vm = new MainWindowViewModel(GlControl, DateACTextBox, TimeACTextBox);
            // Messages raised by the project layer are shown to the user as modal message boxes by
            // MessagePasser_UserMessageGenerated.
            clsProject.MessagePasser.UserMessageGenerated += new ContamBase.UserIO.UserMessageEventHandler(MessagePasser_UserMessageGenerated);
            // Sends Debug output to the console as well as to the existing listeners.
            TextWriterTraceListener myWriter = new TextWriterTraceListener(Console.Out);
            Debug.Listeners.Add(myWriter);
            // GLControl is a Windows Forms control, so it can only appear in this WPF window as
            // the child of the WindowsFormsHost.
            WinFormsHost.Child = GlControl;
            this.DataContext = vm;

            // Binds routed commands, such as keyboard shortcuts, to the same handlers the menu
            // items use, so both routes behave the same.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, mnuFileOpenProject_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commZoomIn, mnuViewZoomin_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commZoomOut, mnuViewZoomout_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commDisplayConcentration, mnuViewDTContams_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commDisplayPressure, mnuViewDTPressure_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commDisplayTemperature, mnuViewDTTemp_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commDisplayDensity, mnuViewDTDensity_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commPreviousTimestep, mnuToolsPreviousTimeStep_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commNextTimestep, mnuToolsNextTimestep_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commPlay, mnuToolsPlayPause_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commStop, mnuToolsStop_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commToggleDucts, mnuViewShowDuctFlows_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commTogglePaths, mnuViewShowFlows_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commToggleTerminals, mnuViewShowTermFlows_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commLevelUp, LevelUpMenu_Click));
            CommandBindings.Add(new CommandBinding(MainWindowCommandClass.commLevelDown, LevelDownMenu_Click));

        }

        #region OpenTK Events
        /// <summary>
        /// Scrolls the view by a fixed 20 units: wheel up lowers the scrollbar value and wheel down
        /// raises it. A step that would leave the range is dropped rather than clamped. For
        /// example, a value of 10 with wheel up gives 10 - 20 = -10, which is below 0, so the value
        /// stays at 10.
        /// </summary>
        private void GlControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (vm.VerticalScrollbarValue - 20 >= 0)
                {
                    vm.VerticalScrollbarValue -= 20;
                }
            }
            else
            {
                if (vm.VerticalScrollbarValue + 20 <= vm.VerticalScrollbarMaximum)
                {
                    vm.VerticalScrollbarValue += 20;
                }
            }
        }

        /// <summary>
        /// Turns the Windows Forms pixel coordinates into a WPF Point. It also passes whether the
        /// left button is held, so the view model can tell a drag from a plain hover.
        /// </summary>
        private void GlControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Point point = new System.Windows.Point(e.X, e.Y);
            vm.GLElement_GLMouseMove(sender, point, e.Button == System.Windows.Forms.MouseButtons.Left);
        }

        /// <summary>
        /// Passes the raw Windows Forms event arguments through unchanged.
        /// </summary>
        private void GlControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            vm.GlControl_MouseDown(sender, e);
        }

        /// <summary>
        /// Passes the GL control's own size to the view model, not the host's size, so the viewport
        /// matches the drawing surface.
        /// </summary>
        private void MainGlControl_Resize(object sender, EventArgs e)
        {
            vm.GLElement_SizeChanged(GlControl.Size);
        }

        /// <summary>
        /// All drawing happens in the view model. The window only relays the paint request.
        /// </summary>
        private void MainGlControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            vm.Paint();
        }

        /// <summary>
        /// Runs once the GL context has been created, which is the earliest point the view model
        /// can issue GL calls.
        /// </summary>
        private void MainGlControl_Load(object sender, EventArgs e)
        {
            vm.GlInitialized();
        }
        #endregion

// Other Events

        #region Alerts
        private void MessagePasser_UserMessageGenerated(int severity, string Message)
        {
            // Maps severity to an icon: 0 gives the information icon, 1 the warning icon, and 2 or
            // any other value the error icon.
            MessageBoxImage type = MessageBoxImage.Hand;
            switch (severity)
            {
                case 0:
                    type = MessageBoxImage.Asterisk;
                    break;
                case 1:
                    type = MessageBoxImage.Exclamation;
                    break;
                case 2:
                    type = MessageBoxImage.Hand;
                    break;
                default:
                    type = MessageBoxImage.Hand;
                    break;
            }
            // The same severity value also indexes strSeverity for both the text prefix and the
            // caption, so it must lie within that array.
            MessageBox.Show(clsProject.MessagePasser.strSeverity[severity] + ": " + Message,clsProject.MessagePasser.strSeverity[severity],MessageBoxButton.OK,type);
        }
        #endregion

        #region Window/View Menu
        #region Zoom In/Out Buttons
        /// <summary>
        /// Zooms in by moving the slider one unit. A WPF Slider coerces Value into its Minimum to
        /// Maximum range, so repeated clicks stop at the end.
        /// </summary>
        private void mnuViewZoomin_Click(object sender, RoutedEventArgs e)
        {
            sldrZoom.Value += 1;

        }

        /// <summary>
        /// Zooms out by one slider unit, coerced into the slider's range in the same way as zooming
        /// in.
        /// </summary>
        private void mnuViewZoomout_Click(object sender, RoutedEventArgs e)
        {
            sldrZoom.Value -= 1;
        }
        #endregion

        #region Display Type
        /// <summary>
        /// Saves the project configuration whenever the window closes, including through File &gt;
        /// Exit. The close is never cancelled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            vm.WriteProjectConfigFile();
        }
        /// <summary>
        /// The four display-type menu handlers all go through SetDisplayType so the menu check
        /// marks stay in step.
        /// </summary>
        private void mnuViewDTContams_Click(object sender, RoutedEventArgs e)
        {
            SetDisplayType(BuildingSlice.eDisplayType.Concentrations);
        }

        private void mnuViewDTPressure_Click(object sender, RoutedEventArgs e)
        {
            SetDisplayType(BuildingSlice.eDisplayType.Pressures);
        }

        private void mnuViewDTTemp_Click(object sender, RoutedEventArgs e)
        {
            SetDisplayType(BuildingSlice.eDisplayType.Temperatures);
        }

        private void mnuViewDTDensity_Click(object sender, RoutedEventArgs e)
        {
            SetDisplayType(BuildingSlice.eDisplayType.Density);
        }
        /// <summary>
        /// Sets the view model's display type, then checks exactly the matching menu item. For
        /// example, Pressures leaves only mnuViewDTPressure checked, so the four items act as a
        /// radio group.
        /// </summary>
        private void SetDisplayType(BuildingSlice.eDisplayType DisplayType)
        {
            vm.DisplayType = DisplayType;
            mnuViewDTContams.IsChecked = DisplayType == BuildingSlice.eDisplayType.Concentrations;
            mnuViewDTDensity.IsChecked = DisplayType == BuildingSlice.eDisplayType.Density;
            mnuViewDTPressure.IsChecked = DisplayType == BuildingSlice.eDisplayType.Pressures;
            mnuViewDTTemp.IsChecked = DisplayType == BuildingSlice.eDisplayType.Temperatures;
        }


        #endregion
        #region view submenu complex
        /// <summary>
        /// Enables each display type only when its data exists. Concentrations need at least one
        /// contaminant and zone mass results, while density, pressure and temperature all depend on
        /// zone flow results.
        /// </summary>
        private void mnuViewDisplayType_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            mnuViewDTContams.IsEnabled = (MainWindowViewModel.project.ContamElements.nCtms > 0) && (MainWindowViewModel.project.Results.ZoneMassDataAvailable);
            mnuViewDTDensity.IsEnabled = mnuViewDTPressure.IsEnabled = mnuViewDTTemp.IsEnabled = MainWindowViewModel.project.Results.ZoneFlowDataAvailable;
        }
        /// <summary>
        /// The four minimum-animation-time handlers each store their value and check only their own
        /// item, which keeps the four items mutually exclusive.
        /// </summary>
        private void mnuViewMinAniQuarter_Click(object sender, RoutedEventArgs e)
        {
            vm.MinAnimationTime = 250;
            mnuViewMinAniQuarter.IsChecked = true;
            mnuViewMinAniHalf.IsChecked = false;
            mnuViewMinAniOne.IsChecked = false;
            mnuViewMinAniTwo.IsChecked = false;
        }

        private void mnuViewMinAniHalf_Click(object sender, RoutedEventArgs e)
        {
            vm.MinAnimationTime = 500;
            mnuViewMinAniQuarter.IsChecked = false;
            mnuViewMinAniHalf.IsChecked = true;
            mnuViewMinAniOne.IsChecked = false;
            mnuViewMinAniTwo.IsChecked = false;
        }

        private void mnuViewMinAniOne_Click(object sender, RoutedEventArgs e)
        {
            vm.MinAnimationTime = 1000;
            mnuViewMinAniQuarter.IsChecked = false;
            mnuViewMinAniHalf.IsChecked = false;
            mnuViewMinAniOne.IsChecked = true;
            mnuViewMinAniTwo.IsChecked = false;
        }

        private void mnuViewMinAniTwo_Click(object sender, RoutedEventArgs e)
        {
            vm.MinAnimationTime = 2000;
            mnuViewMinAniQuarter.IsChecked = false;
            mnuViewMinAniHalf.IsChecked = false;
            mnuViewMinAniOne.IsChecked = false;
            mnuViewMinAniTwo.IsChecked = true;
        }

        /// <summary>
        /// The skip count is the number of timesteps passed over, not the step size. Stepping moves
        /// by 1 + TimestepsToSkip, so None moves 1 step and One moves 2.
        /// </summary>
        private void mnuViewSkipNone_Click(object sender, RoutedEventArgs e)
        {
            vm.TimestepsToSkip = 0;
            mnuViewSkipFive.IsChecked = false;
            mnuViewSkipNone.IsChecked = true;
            mnuViewSkipOne.IsChecked = false;
            mnuViewSkipTen.IsChecked = false;
        }

        private void mnuViewSkipOne_Click(object sender, RoutedEventArgs e)
        {
            vm.TimestepsToSkip = 1;
            mnuViewSkipFive.IsChecked = false;
            mnuViewSkipNone.IsChecked = false;
            mnuViewSkipOne.IsChecked = true;
            mnuViewSkipTen.IsChecked = false;
        }

        private void mnuViewSkipFive_Click(object sender, RoutedEventArgs e)
        {
            // The "Five" item stores 4 because stepping adds one: from index 10, Next goes to 10 +
            // 1 + 4 = 15.
            vm.TimestepsToSkip = 4;
            mnuViewSkipFive.IsChecked = true;
            mnuViewSkipNone.IsChecked = false;
            mnuViewSkipOne.IsChecked = false;
            mnuViewSkipTen.IsChecked = false;
        }

        private void mnuViewSkipTen_Click(object sender, RoutedEventArgs e)
        {
            // Stores 9 so that each step moves 10 timesteps: 1 + 9.
            vm.TimestepsToSkip = 9;
            mnuViewSkipFive.IsChecked = false;
            mnuViewSkipNone.IsChecked = false;
            mnuViewSkipOne.IsChecked = false;
            mnuViewSkipTen.IsChecked = true;
        }
        #endregion
        #endregion

        #region Tools Menu
        #region View Submenu
        /// <summary>
        /// Flow overlay toggles need link results, and the display-type submenu needs at least one
        /// kind of results. With no project open, all of them are disabled.
        /// </summary>
        private void mnuView_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                mnuViewShowFlows.IsEnabled = mnuViewShowTermFlows.IsEnabled = mnuViewShowDuctFlows.IsEnabled =
                    MainWindowViewModel.project.Results.LinkDataAvailable;
                mnuViewDisplayType.IsEnabled = (MainWindowViewModel.project.Results.LinkDataAvailable ||
                                                MainWindowViewModel.project.Results.ZoneFlowDataAvailable ||
                                                MainWindowViewModel.project.Results.ZoneMassDataAvailable);
            }
            else
            {
                mnuViewShowFlows.IsEnabled = mnuViewShowTermFlows.IsEnabled = mnuViewShowDuctFlows.IsEnabled =
                    mnuViewDisplayType.IsEnabled = false;
            }
            // Also counts this submenu as open and pauses playback, through the shared handler.
            MenuItem_SubmenuOpened(sender, e);
        }
        #region Time/Date
        /// <summary>
        /// Set Time only moves keyboard focus to the toolbar's time autocomplete box. The time is
        /// applied later, when an entry is picked there.
        /// </summary>
        private void mnuToolsSetTime_Click(object sender, RoutedEventArgs e)
        {
            FocusTimeTextBox();

        }

        /// <summary>
        /// Set Date works the same way, by focusing the toolbar's date box.
        /// </summary>
        private void mnuToolsSetDate_Click(object sender, RoutedEventArgs e)
        {
            FocusDateTextBox();

        }
        #endregion
        /// <summary>
        /// Opens the display options dialog on copies of every range list, so edits made in the
        /// dialog change nothing unless the user confirms with OK.
        /// </summary>
        private void mnuToolsDisplayOptions_Click(object sender, RoutedEventArgs e)
        {
            DisplayOptions window = new DisplayOptions();

            // One inner list per contaminant, in getCtmByIndex order, so that index i maps back to
            // the same species when the results are applied.
            ObservableCollection<ObservableCollection<Range>> Concentration = new ObservableCollection<ObservableCollection<Range>>();
            ObservableCollection<Range> Range;
            ObservableCollection<Range> Density = new ObservableCollection<Range>();
            ObservableCollection<Range> Temperature = new ObservableCollection<Range>();
            ObservableCollection<Range> Pressure = new ObservableCollection<Range>();
            ObservableCollection<Range> Flow = new ObservableCollection<Range>();

            for (int i = 0; i < MainWindowViewModel.project.ContamElements.nCtms; i++)
            {
                var ctm = (ContamRVSpecies)MainWindowViewModel.project.ContamElements.getCtmByIndex(i);

                Range = new ObservableCollection<Range>();

                foreach (Range r in ctm.ConcenRanges)
                {
                    // Copies each Range rather than adding the original, so the live species
                    // ranges stay untouched while the dialog is open.
                    Range.Add(r.Copy());
                }

                Concentration.Add(Range);
            }

            foreach (Range r in vm.DensityRanges)
            {
                Density.Add(r.Copy());
            }

            foreach (Range r in vm.TemperatureRanges)
            {
                Temperature.Add(r.Copy());
            }
            foreach (Range r in vm.FlowRanges)
            {
                Flow.Add(r.Copy());
            }
            foreach (Range r in vm.PressureRanges)
            {
                Pressure.Add(r.Copy());
            }

            DisplayOptionsViewModel viewModel = new DisplayOptionsViewModel(MainWindowViewModel.project, MainWindowViewModel.ContamNumber, Concentration, Density, Temperature, Flow, vm.MaxFlowInfo, Pressure, vm.MaxPressureInfo);

            window.DataContext = viewModel;

            // ShowDialog blocks until the dialog closes. It returns true only on confirmation, and
            // anything else discards the copies.
            bool? result = window.ShowDialog();

            if (result.HasValue && result.Value == true)
            {
                // Concentration ranges are read back from the Concentration collection that was
                // handed to the dialog. The other range kinds come from the dialog view model's
                // list properties.
                MainWindowViewModel.ContamNumber = viewModel.ContamNumber;
                for (int i = 0; i < MainWindowViewModel.project.ContamElements.nCtms; i++)
                {
                    var ctm = (ContamRVSpecies)MainWindowViewModel.project.ContamElements.getCtmByIndex(i);
                    ctm.ConcenRanges = Concentration[i];
                }

                vm.DensityRanges = viewModel.DensityRangeList;
                vm.TemperatureRanges = viewModel.TemperatureRangeList;
                vm.PressureRanges = viewModel.PressureRangeList;
                vm.FlowRanges = viewModel.AirflowRangeList;

                // The legend is rebuilt from the new ranges first, then the current results are
                // read again and the display is redrawn, so the colours match the new ranges.
                vm.CreateLegend();
                vm.ReadCurrentResults();
                vm.UpdateDisplay();
            }

        }

        /// <summary>
        /// Every Tools item except the submenu itself is enabled only when a project is open and
        /// has link, zone flow or zone mass results. The items are all enabled or all disabled
        /// together.
        /// </summary>
        private void mnuTools_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project == null ||
                    !(MainWindowViewModel.project.Results.LinkDataAvailable ||
                    MainWindowViewModel.project.Results.ZoneFlowDataAvailable ||
                    MainWindowViewModel.project.Results.ZoneMassDataAvailable))
            {
                mnuToolsDisplayOptions.IsEnabled = false;
                mnuToolsPlayPause.IsEnabled = false;
                mnuToolsStop.IsEnabled = false;
                mnuToolsSetDate.IsEnabled = false;
                mnuToolsSetTime.IsEnabled = false;
                mnuToolsNextTimestep.IsEnabled = false;
                mnuToolsPreviousTimeStep.IsEnabled = false;
            }
            else
            {
                mnuToolsDisplayOptions.IsEnabled = true;
                mnuToolsPlayPause.IsEnabled = true;
                mnuToolsStop.IsEnabled = true;
                mnuToolsSetDate.IsEnabled = true;
                mnuToolsSetTime.IsEnabled = true;
                mnuToolsNextTimestep.IsEnabled = true;
                mnuToolsPreviousTimeStep.IsEnabled = true;
            }
            MenuItem_SubmenuOpened(sender, e);
        }

        /// <summary>
        /// Toggles playback based on the view model's actual state and records the user's intent in
        /// playerPlaying. Menu open and close handling relies on that flag.
        /// </summary>
        private void mnuToolsPlayPause_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                if (vm.PlayingState == MainWindowViewModel.PlayingStates.Playing)
                {
                    playerPlaying = false;
                    vm.Pause();
                }
                else
                {
                    playerPlaying = true;
                    vm.Play();
                }
            }
        }

        /// <summary>
        /// Stop also clears playerPlaying, so closing a menu afterwards does not restart playback.
        /// </summary>
        private void mnuToolsStop_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                vm.Stop();
                playerPlaying = false;
            }
        }

        /// <summary>
        /// Flips the view model setting, then copies the result into the check mark so the two
        /// cannot drift apart.
        /// </summary>
        private void mnuViewShowFlows_Click(object sender, RoutedEventArgs e)
        {
            vm.ShowPathFlows = !vm.ShowPathFlows;
            mnuViewShowFlows.IsChecked = vm.ShowPathFlows;
        }
        #endregion
        #endregion

        #region Help Menu
        /// <summary>
        /// The version comes from the executing assembly's version number. The date shown is the
        /// last write time of the entry assembly's file on disk, whose URI is turned into a local
        /// path first.
        /// </summary>
        private void mnuHelpAbout_Click(object sender, RoutedEventArgs e)
        {
            string path = System.Reflection.Assembly.GetEntryAssembly().CodeBase;
            Uri uri = new Uri(path);
            DateTime buildDate = System.IO.File.GetLastWriteTime(uri.LocalPath);
            string buildVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            MessageBox.Show("Contam Results Viewer Version " + buildVersion + Environment.NewLine + buildDate.ToString(), "About ContamRV", MessageBoxButton.OK, MessageBoxImage.Asterisk);

        }
        /// <summary>
        /// Toggles terminal flows in the same way as path flows: flip the flag, then mirror it in
        /// the check mark.
        /// </summary>
        private void mnuViewShowTermFlows_Click(object sender, RoutedEventArgs e)
        {
            vm.ShowTermFlows = !vm.ShowTermFlows;
            mnuViewShowTermFlows.IsChecked = vm.ShowTermFlows;
        }

        /// <summary>
        /// Toggles duct flows in the same way, again mirroring the flag in the check mark.
        /// </summary>
        private void mnuViewShowDuctFlows_Click(object sender, RoutedEventArgs e)
        {
            vm.ShowDuctFlows = !vm.ShowDuctFlows;
            mnuViewShowDuctFlows.IsChecked = vm.ShowDuctFlows;
        }

        #endregion

        #region File Menu
        /// <summary>
        /// Opens a .prj file and shows a wait cursor while the view model loads it. It then titles
        /// the window with the project and simulation file names.
        /// </summary>
        private void mnuFileOpenProject_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Contam Project Files (*.prj)|*.prj";
            dlg.FilterIndex = 1;
            bool? result = dlg.ShowDialog();
            if (result.HasValue && result.Value == true)
            {
                Cursor = Cursors.Wait;
                vm.NewProject(dlg.FileName);
                //uncheck display options for things that aren't there
                this.Title = "ContamRV - " + System.IO.Path.GetFileName(vm.PrjFilepath) + " - " + System.IO.Path.GetFileName(vm.SimFilePath);
                // With no link results there are no flows to draw, so all three flow overlays are
                // switched off and unchecked.
                if (!MainWindowViewModel.project.Results.LinkDataAvailable)
                {
                    vm.ShowDuctFlows = false;
                    mnuViewShowDuctFlows.IsChecked = false;
                    vm.ShowPathFlows = false;
                    mnuViewShowFlows.IsChecked = false;
                    vm.ShowTermFlows = false;
                    mnuViewShowTermFlows.IsChecked = false;
                }
                Cursor = Cursors.Arrow;
            }

        }

        /// <summary>
        /// A simulation file can only be opened into an existing project. The current project
        /// configuration is written before the file dialog is shown, even if the user then cancels.
        /// </summary>
        private void mnuFileOpenSimFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            if (vm.ProjectOpen)
            {
                vm.WriteProjectConfigFile();
                dlg.Filter = "Contam Simulation Files (*.sim)|*.sim";
                dlg.FilterIndex = 1;
                bool? result = dlg.ShowDialog();
                if (result.HasValue && result.Value == true)
                {
                    // SimOpen decides whether the file is usable. Only on success does the view
                    // model switch to it and the flow overlays get reset.
                    if (MainWindowViewModel.project.Results.SimOpen(dlg.FileName, MainWindowViewModel.project))
                    {
                        vm.NewSimFile(dlg.FileName);
                        this.Title = "ContamRV - " + System.IO.Path.GetFileName(vm.PrjFilepath) + " - " + System.IO.Path.GetFileName(vm.SimFilePath);
                        if (!MainWindowViewModel.project.Results.LinkDataAvailable)
                        {
                            vm.ShowDuctFlows = false;
                            mnuViewShowDuctFlows.IsChecked = false;
                            vm.ShowPathFlows = false;
                            mnuViewShowFlows.IsChecked = false;
                            vm.ShowTermFlows = false;
                            mnuViewShowTermFlows.IsChecked = false;
                        }
                    }
                    else
                    {
                        // If the simulation fails to open, the title is cut back to the project
                        // name alone.
                        this.Title = "ContamRV - " + System.IO.Path.GetFileName(vm.PrjFilepath);
                    }
                }
            }
            else
            {
                MessageBox.Show("A project must be opened first.", "No Project Open", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Closing raises Window_Closing, so exiting through the menu also saves the configuration.
        /// </summary>
        private void mnuFileExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        #endregion

        #region Toolbar
        #region Time/Date
        /// <summary>
        /// Public so that the Tools menu handler, and any other caller, can jump straight to the
        /// time entry box.
        /// </summary>
        public void FocusTimeTextBox()
        {
            TimeACTextBox.FocusTextBox();
        }

        public void FocusDateTextBox()
        {
            DateACTextBox.FocusTextBox();
        }
        #endregion

        #region Autocomplete Events
        /// <summary>
        /// Builds time suggestions from the times in the current day of the results. Spaces in the
        /// input are ignored, and a suggestion is kept when it contains the input as a substring.
        /// </summary>
        private List<string> ListPossibleTimes(string UserInput)
        {
            List<string> L = new List<string>();
            string Input = UserInput.Replace(" ", "");

            foreach (int temp in MainWindowViewModel.project.Results.TimesInCurrentDay())
            {

                // Input with a colon is matched against the formatted time as it is.
                if (Input.Contains(":"))
                {
                    string strValue = ContamBase.nsTime.TimeUtilities.IntTimeToStringTime(temp);

                    if (strValue.Contains(Input))
                    {
                        L.Add(strValue);
                    }
                }
                else
                {
                    string strValue = ContamBase.nsTime.TimeUtilities.IntTimeToStringTime(temp);
                    // Without a colon, the input is matched against the formatted time with the
                    // characters at positions 2 and 5 removed. For example, 12:30:00 becomes
                    // 123000, so typing 1230 matches.
                    string strValue2 = strValue.Remove(2, 1);
                    strValue2 = strValue2.Remove(4, 1);
                    if (strValue2.Contains(Input))
                    {
                        L.Add(strValue);
                    }
                }
            }
            return L;
        }

        /// <summary>
        /// Builds date suggestions from the days in the simulation. Input longer than five
        /// characters gives no suggestions at all.
        /// </summary>
        private List<string> ListPossibleDates(string UserInput)
        {
            List<string> L = new List<string>();

            string IntInput = "";

            if (UserInput.Length > 5)
            {
                return L;
            }
            foreach (short temp in MainWindowViewModel.project.Results.DaysInSim())
            {
                IntInput = "";
                string strValue = ContamBase.nsDate.DateUtilities.IntDateToStringDate(temp);
                string cStrValue = strValue.ToLower();
                bool Valid = true;

                // Every non-space character must appear somewhere in the lower-cased date. Each
                // run of consecutive digits must also appear as one whole substring. For the date
                // string feb12, input f1 passes, while f21 fails because the run 21 is not in it.
                foreach (char c in UserInput)
                {
                    string lowC = c.ToString().ToLower();
                    if (!cStrValue.Contains(lowC) && c != ' ')
                    {
                        Valid = false;
                    }
                    if (Char.IsNumber(c))
                    {
                        IntInput += c;
                    }
                    else
                    {
                        // Any non-digit character, including a space, ends the current digit run.
                        // The run is checked at that point and then cleared.
                        if (!cStrValue.Contains(IntInput))
                        {
                            Valid = false;
                        }
                        IntInput = "";
                    }
                }

                // A digit run that reaches the end of the input has no closing character, so it is
                // checked here.
                if (IntInput.Length > 0 && !cStrValue.Contains(IntInput))
                {
                    Valid = false;
                }
                if (Valid)
                {
                    L.Add(strValue);
                }

            }

            return L;
        }
        #endregion

        #region Playbutton
        /// <summary>
        /// Toolbar version of Play/Pause, with the same state handling as the menu item.
        /// </summary>
        private void btnPlayPause_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                if (vm.PlayingState == MainWindowViewModel.PlayingStates.Playing)
                {
                    playerPlaying = false;
                    vm.Pause();
                }
                else
                {
                    playerPlaying = true;
                    vm.Play();
                }
            }
        }
        #endregion

        #region Stop button
        /// <summary>
        /// Toolbar Stop, which also clears playerPlaying.
        /// </summary>
        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                vm.Stop();
                playerPlaying = false;
            }
        }
        #endregion

        #region Previousstepbutton
        /// <summary>
        /// Moves back by 1 + TimestepsToSkip indices. From index 20 with a skip of 4, it asks for
        /// index 15.
        /// </summary>
        private void btnPreviousTimeStep_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                MainWindowViewModel.project.Results.SetTimeIndex(MainWindowViewModel.project.Results.TimeIndex - (1 + vm.TimestepsToSkip));
            }

        }
        #endregion

        #region next step button
        /// <summary>
        /// Moves forward by 1 + TimestepsToSkip indices. From index 20 with a skip of 9, it asks
        /// for index 30.
        /// </summary>
        private void btnNextTimeStep_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                MainWindowViewModel.project.Results.SetTimeIndex(MainWindowViewModel.project.Results.TimeIndex + 1 + vm.TimestepsToSkip);
            }

        }
        #endregion

        /// <summary>
        /// Rebuilds the suggestion list on every text change, so the list always reflects the
        /// current input.
        /// </summary>
        private void TimeACTextBox_TextBoxTextChanged(string TextBoxText)
        {
            TimeACTextBox.SetAutoCompleteEntries(this.ListPossibleTimes(TextBoxText));
        }

        /// <summary>
        /// Applies the chosen time string directly to the results.
        /// </summary>
        private void TimeACTextBox_EntryPicked(string EntryPicked)
        {
            MainWindowViewModel.project.Results.SetTime(EntryPicked);
        }

        private void DateACTextBox_TextBoxTextChanged(string TextBoxText)
        {
            DateACTextBox.SetAutoCompleteEntries(ListPossibleDates(TextBoxText));
        }

        /// <summary>
        /// Changes the results date, then writes the results' current time into the time box so it
        /// shows the time now in effect.
        /// </summary>
        private void DateACTextBox_EntryPicked(string EntryPicked)
        {
            MainWindowViewModel.project.Results.SetDate(EntryPicked);
            TimeACTextBox.SetValue(MainWindowViewModel.project.Results.currentTimeString);
        }




        #region Display Type Buttons
        /// <summary>
        /// The toolbar buttons set only the view model's display type. Unlike SetDisplayType, they
        /// do not update the menu check marks.
        /// </summary>
        private void ConcentrationDisplayButton_Click(object sender, RoutedEventArgs e)
        {
            vm.DisplayType = BuildingSlice.eDisplayType.Concentrations;
        }

        private void PressureDisplayButton_Click(object sender, RoutedEventArgs e)
        {
            vm.DisplayType = BuildingSlice.eDisplayType.Pressures;
        }

        private void TemperatureDisplayButton_Click(object sender, RoutedEventArgs e)
        {
            vm.DisplayType = BuildingSlice.eDisplayType.Temperatures;
        }

        private void DensityDisplayButton_Click(object sender, RoutedEventArgs e)
        {
            vm.DisplayType = BuildingSlice.eDisplayType.Density;
        }

        /// <summary>
        /// If the button being unchecked belongs to the active display type, it is checked again
        /// through the view model. This keeps one toolbar button selected even when the user clicks
        /// the active one.
        /// </summary>
        private void ConcentrationDisplayButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.DisplayType == BuildingSlice.eDisplayType.Concentrations)
            {
                vm.ConcentrationDisplayButtonIsChecked = true;
            }
        }

        private void PressureDisplayButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.DisplayType == BuildingSlice.eDisplayType.Pressures)
            {
                vm.PressureDisplayButtonIsChecked = true;
            }
        }

        private void TemperatureDisplayButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.DisplayType == BuildingSlice.eDisplayType.Temperatures)
            {
                vm.TemperatureDisplayButtonIsChecked = true;
            }
        }

        private void DensityDisplayButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.DisplayType == BuildingSlice.eDisplayType.Density)
            {
                vm.DensityDisplayButtonIsChecked = true;
            }
        }


        #endregion

        #endregion

        #region MenuEvents
        #region View Menu
        /// <summary>
        /// Flips animation on or off.
        /// </summary>
        private void mnuViewAnimation_Click(object sender, RoutedEventArgs e)
        {
            vm.AnimationEnabled = !vm.AnimationEnabled;
        }
        #endregion

        #region All Menu items
        /// <summary>
        /// Every submenu that opens pauses both the animation controller and playback, but leaves
        /// playerPlaying as it was, so the earlier intent survives.
        /// </summary>
        private void MenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            openedCount++;
            vm.AnimController.AnimationPaused = true;
            vm.Pause();
        }

        /// <summary>
        /// Only the last submenu to close resumes anything. For example, opening Tools and then a
        /// nested submenu gives a count of 2. Closing the inner one gives 1 and nothing resumes.
        /// Closing Tools gives 0, and playback restarts if playerPlaying is set.
        /// </summary>
        private void MenuItem_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            openedCount--;
            if (playerPlaying && (openedCount == 0))
            {
                vm.Play();
            }
            if (openedCount == 0)
            {
                vm.AnimController.AnimationPaused = false;
            }
        }
        #endregion

        #region View Menu
        /// <summary>
        /// If the rxr or rz1 file name is not yet known, the handler looks for it and reads it. If
        /// both are known, it only toggles the 1D zone display.
        /// </summary>
        private void mnuView1D_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            if (vm.RxrFileName == null || vm.RxrFileName.Length == 0 || vm.Rz1FileName == null || vm.Rz1FileName.Length == 0)
            {

                // Substring(0, Length - 4) drops a four-character extension, so run.sim becomes
                // run.rxr. A file found next to the simulation is used without asking.
                if (File.Exists(vm.SimFilePath.Substring(0, vm.SimFilePath.Length - 4) + ".rxr"))
                {
                    vm.RxrFileName = vm.SimFilePath.Substring(0, vm.SimFilePath.Length - 4) + ".rxr";
                }
                else
                {
                    dlg.Title = "Select a RXR file.";
                    dlg.Filter = "Contam Results Cross Reference File (*.rxr)|*.rxr";
                    dlg.FilterIndex = 1;
                    // The dialog's default name is the project path with an .rxr extension.
                    // Cancelling stores an empty name, which skips the read below.
                    dlg.FileName = vm.PrjFilepath.Substring(0, vm.PrjFilepath.Length - 4) + ".rxr";
                    bool? result = dlg.ShowDialog();
                    if (result.HasValue && result.Value == true)
                    {
                        vm.RxrFileName = dlg.FileName;
                    }
                    else
                    {
                        vm.RxrFileName = "";
                    }
                }
                if (vm.RxrFileName.Length > 0)
                {
                    if (!MainWindowViewModel.project.Results.ReadRxr(vm.RxrFileName, MainWindowViewModel.project.ZoneList))
                    {
                        // The rz1 file is located the same way: first beside the simulation file,
                        // otherwise through a dialog whose default name comes from the rxr path.
                        if (File.Exists(vm.SimFilePath.Substring(0, vm.SimFilePath.Length - 4) + ".rz1"))
                        {
                            vm.Rz1FileName = vm.SimFilePath.Substring(0, vm.SimFilePath.Length - 4) + ".rz1";
                        }
                        else
                        {
                            dlg.Title = "Select a RZ1 file.";
                            dlg.Filter = "Contam 1D results file (*.rz1)|*.rz1";
                            dlg.FilterIndex = 1;
                            dlg.FileName = vm.RxrFileName.Substring(0, vm.RxrFileName.Length - 4) + ".rz1";
                            bool? result = dlg.ShowDialog();
                            if (result.HasValue && result.Value == true)
                            {
                                vm.Rz1FileName = dlg.FileName;
                            }
                            else
                            {
                                vm.Rz1FileName = "";
                            }
                        }
                        if (vm.Rz1FileName.Length > 0 && !MainWindowViewModel.project.Results.ReadRz1(vm.Rz1FileName, MainWindowViewModel.ContamNumber, MainWindowViewModel.project.ZoneList))
                        {
                            vm.oneDZoneDisplay = true;
                        }
                    }
                }
            }
            else
            {
                // Both file names are already set, so the menu item only switches the 1D zone
                // display on or off.
                vm.oneDZoneDisplay = !vm.oneDZoneDisplay;
            }
        }
        #endregion

        #region Tools Menu
        /// <summary>
        /// Menu version of Next Timestep, moving forward by 1 + TimestepsToSkip indices.
        /// </summary>
        private void mnuToolsNextTimestep_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                MainWindowViewModel.project.Results.SetTimeIndex(MainWindowViewModel.project.Results.TimeIndex + 1 + vm.TimestepsToSkip);
            }

        }

        /// <summary>
        /// Menu version of Previous Timestep, moving back by 1 + TimestepsToSkip indices.
        /// </summary>
        private void mnuToolsPreviousTimeStep_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindowViewModel.project != null)
            {
                MainWindowViewModel.project.Results.SetTimeIndex(MainWindowViewModel.project.Results.TimeIndex - (1 + vm.TimestepsToSkip));
            }

        }
        #endregion

        #region Help Menu
        /// <summary>
        /// Looks for ContamRV.htm in the folder of the entry assembly and opens it with
        /// Process.Start, which uses the shell's handler for .htm files.
        /// </summary>
        private void mnuHelpContents_Click(object sender, RoutedEventArgs e)
        {
            string path = System.Reflection.Assembly.GetEntryAssembly().CodeBase;
            Uri uri = new Uri(path);

            string helpFileString = uri.LocalPath;
            string directory = System.IO.Path.GetDirectoryName(helpFileString);
            directory += "\\ContamRV.htm";
            try
            {
                if (!string.IsNullOrEmpty(directory))
                {
                    Process.Start(directory);
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Process.Start raises Win32Exception when the file cannot be opened, and here
                // that is reported as a missing help file.
                MessageBox.Show("The help file was not found.");
            }

        }
        #endregion

        #region  level buttons
        /// <summary>
        /// Handler for opening submenu, recreates the level submenu to force an update
        /// </summary>
        private void LevelsMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // SubmenuOpened bubbles up from nested items, so the rebuild runs only when the event
            // came from the item whose header is _Levels itself. The underscore marks the access
            // key.
            if (e.OriginalSource is MenuItem)
            {
                MenuItem temp = (MenuItem)e.OriginalSource;
                if (temp.Header.ToString() == "_Levels")
                {
                    vm.CreateLevelMenus();
                }
            }
        }
        /// <summary>
        /// Level Up and Level Down do nothing unless the view model reports a primary level.
        /// </summary>
        private void LevelUpMenu_Click(object sender, RoutedEventArgs e)
        {
            if (vm.PrimaryLevelExists)
            {
                vm.PrimaryLevelUp();
            }
        }

        /// <summary>
        /// Same guard as Level Up, then moves the primary level down.
        /// </summary>
        private void LevelDownMenu_Click(object sender, RoutedEventArgs e)
        {
            if (vm.PrimaryLevelExists)
            {
                vm.PrimaryLevelDown();
            }
        }
        #endregion
        #endregion
    }
}

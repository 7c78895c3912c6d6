namespace Contam_Results_Viewer
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;

	using AutoCompleteTextBox;

	using ContamBase;
	using ContamBase.nsDate;
	using ContamBase.nsElements;
	using ContamBase.nsIcons;
	using ContamBase.nsLevel;
	using ContamBase.nsTime;
	using ContamBase.nsUnits;

	using Contam_Results_Viewer.Commands;

	using MVVMClasses;

	using OpenGLViewModel;

	using OpenGLViewModel._2D;

	using OpenTK;
	using OpenTK.Graphics;
	using OpenTK.Graphics.OpenGL;

	using ShapePrimitives;

	using MessageBox = System.Windows.MessageBox;
	using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
	using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

	/// <summary>
	/// This is a class that ties the various building slices to generic lists for the purpose of processing them all at once
	/// </summary>
	public class MainWindowViewModel : OpenGlViewModel
	{
		/// <summary>
		/// Setting Zoom causes the zoom in all of the slices to adjust
		/// </summary>
		public float zoom
		{
			get
			{
				return this.zoom2;
			}

			set
			{
				this.zoom2 = value;
				this.OnPropertyChanged("zoom");

				// The label is zoom times 50. The startup zoom of 2.0 reads "100 %" and a zoom of
				// 1.5 reads "75 %".
				this.ZoomPercent = Convert.ToInt32(value * 50).ToString() + " %";

				foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
				{
					Slice.BuildingSlice.Zoom = value;
				}

				// Slice sizes follow the zoom, so the slice positions and scrollbar ranges are
				// recomputed after every change.
				this.LayoutBuildingSlices();

				this.DrawingNeeded = true;
			}
		}

		/// <summary>
		/// A percent that is bindable to the zoom
		/// </summary>
		public string ZoomPercent
		{
			get
			{
				return this.zoomPercent;
			}

			set
			{
				this.zoomPercent = value;
				this.OnPropertyChanged("ZoomPercent");
			}
		}

		public string Rz1FileName
		{
			get
			{
				return this.rz1FileName;
			}

			set
			{
				this.rz1FileName = value;
			}
		}

		public string RxrFileName
		{
			get
			{
				return this.rxrFileName;
			}

			set
			{
				this.rxrFileName = value;
			}
		}

		public static int ContamNumber
		{
			get
			{
				return contamNumber;
			}

			set
			{
				contamNumber = value;
				// ContamNumber is 1-based: 1 selects the species at index 0. Zero means no species
				// and leaves cCurrentContam as it was, so a caller that wants it cleared must set
				// it to null itself, as NewProject does. This field is static, like project, so
				// every view model instance shares it.
				if (contamNumber > 0)
				{
					cCurrentContam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(contamNumber - 1);
				}
			}
		}

		/// <summary>
		/// Field to track whether the current project contains an 1d zone
		/// </summary>
		public bool oneDzoneFlag
		{
			get
			{
				return this._1DzoneFlag;
			}

			set
			{
				this._1DzoneFlag = value;
				this.OnPropertyChanged("oneDzoneFlag");
			}
		}

		/// <summary>
		/// Field to track whether the one zone indicator value for building slices
		/// </summary>
		public bool oneDZoneDisplay
		{
			get
			{
				return this._1DZoneDisplay;
			}

			set
			{
				this._1DZoneDisplay = value;
				this.OnPropertyChanged("oneDZoneDisplay");
				// This only refreshes the slices and reads nothing from disk. With no slices,
				// UpdateDisplay reads no project data, so NewProject can set this before its first
				// project is loaded.
				this.UpdateDisplay();
			}
		}

		/// <summary>
		/// this is the max column in the current project	
		/// </summary>
		public int MaxCol
		{
			get
			{
				return this.cMaxCol;
			}
		}

		/// <summary>
		/// this is the max row in the current project
		/// </summary>
		public int MaxRow
		{
			get
			{
				return this.cMaxRow;
			}
		}

		/// <summary>
		/// Show Path flows
		/// </summary>
		public bool ShowPathFlows
		{
			get
			{
				return this.showPathFlows;
			}

			set
			{
				this.showPathFlows = value;
				// With no slices the flag is only stored here. Slices created later receive it
				// through their LoadSlice or LoadVerticalSlice arguments.
				if (this.BuildingSliceControls != null && this.BuildingSliceControls.Count > 0)
				{
					// The legend is rebuilt first because turning any flow display on or off adds
					// or removes the "Air Flow" section.
					this.CreateLegend();
					foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
					{
						Slice.BuildingSlice.ShowPathFlows = this.ShowPathFlows;
					}

					this.UpdateDisplay();
				}
			}
		}

		/// <summary>
		/// Show terminal flows
		/// </summary>
		public bool ShowTermFlows
		{
			get
			{
				return this.showTermFlows;
			}

			set
			{
				this.showTermFlows = value;
				if (this.BuildingSliceControls != null && this.BuildingSliceControls.Count > 0)
				{
					this.CreateLegend();
					foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
					{
						Slice.BuildingSlice.ShowTermFlows = this.showTermFlows;
					}

					this.UpdateDisplay();
				}
			}
		}

		/// <summary>
		/// Show duct flows
		/// </summary>
		public bool ShowDuctFlows
		{
			get
			{
				return this.showDuctFlows;
			}

			set
			{
				this.showDuctFlows = value;
				if (this.BuildingSliceControls != null && this.BuildingSliceControls.Count > 0)
				{
					this.CreateLegend();
					foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
					{
						Slice.BuildingSlice.ShowDuctFlows = this.showDuctFlows;
					}

					this.UpdateDisplay();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether are we playing the animation loop
		/// </summary>
		public PlayingStates PlayingState
		{
			get
			{
				return this.playingState;
			}
		}

		/// <summary>
		/// Gets the SIM file path
		/// </summary>
		public string SimFilePath
		{
			get
			{
				return this.simFilePath;
			}
		}

		/// <summary>
		/// Gets the project path
		/// </summary>
		public string PrjFilepath
		{
			get
			{
				return this.cPrjFilepath;
			}
		}

		/// <summary>
		/// Gets a value indicating whether a project is open
		/// </summary>
		public bool ProjectOpen
		{
			get
			{
				return this.projectOpen;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display Concentrations
		/// </summary>
		public bool ConcentrationDisplayButtonIsChecked
		{
			get
			{
				return this.concentrationDisplayButtonIsChecked;
			}

			set
			{
				this.concentrationDisplayButtonIsChecked = value;
				this.OnPropertyChanged("ConcentrationDisplayButtonIsChecked");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display densities
		/// </summary>
		public bool DensityDisplayButtonIsChecked
		{
			get
			{
				return this.densityDisplayButtonIsChecked;
			}

			set
			{
				this.densityDisplayButtonIsChecked = value;
				this.OnPropertyChanged("DensityDisplayButtonIsChecked");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display pressures
		/// </summary>
		public bool PressureDisplayButtonIsChecked
		{
			get
			{
				return this.pressureDisplayButtonIsChecked;
			}

			set
			{
				this.pressureDisplayButtonIsChecked = value;
				this.OnPropertyChanged("PressureDisplayButtonIsChecked");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether we are displaying temperatures
		/// </summary>
		public bool TemperatureDisplayButtonIsChecked
		{
			get
			{
				return this.temperatureDisplayButtonIsChecked;
			}

			set
			{
				this.temperatureDisplayButtonIsChecked = value;
				this.OnPropertyChanged("TemperatureDisplayButtonIsChecked");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Pause Icon is Visible
		/// </summary>
		public Visibility PauseIconVisibility
		{
			get
			{
				return this.pauseIconVisibility;
			}

			set
			{
				this.pauseIconVisibility = value;
				this.OnPropertyChanged("PauseIconVisibility");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the play Icon is Visible
		/// </summary>
		public Visibility PlayIconVisibility
		{
			get
			{
				return this.playIconVisibility;
			}

			set
			{
				this.playIconVisibility = value;
				this.OnPropertyChanged("PlayIconVisibility");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the next time step button is enabled
		/// </summary>
		public bool NextTimeStepButtonIsEnabled
		{
			get
			{
				return this.nextTimeStepButtonIsEnabled;
			}

			set
			{
				this.nextTimeStepButtonIsEnabled = value;
				this.OnPropertyChanged("NextTimeStepButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the previous time step button is enabled
		/// </summary>
		public bool PreviousTimeStepButtonIsEnabled
		{
			get
			{
				return this.previousTimeStepButtonIsEnabled;
			}

			set
			{
				this.previousTimeStepButtonIsEnabled = value;
				this.OnPropertyChanged("PreviousTimeStepButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the pressure display button is enabled
		/// </summary>
		public bool PressureDisplayButtonIsEnabled
		{
			get
			{
				return this.pressureDisplayButtonIsEnabled;
			}

			set
			{
				this.pressureDisplayButtonIsEnabled = value;
				this.OnPropertyChanged("PressureDisplayButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the density display button is enabled
		/// </summary>
		public bool DensityDisplayButtonIsEnabled
		{
			get
			{
				return this.densityDisplayButtonIsEnabled;
			}

			set
			{
				this.densityDisplayButtonIsEnabled = value;
				this.OnPropertyChanged("DensityDisplayButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the temperature display button is enabled
		/// </summary>
		public bool TemperatureDisplayButtonIsEnabled
		{
			get
			{
				return this.temperatureDisplayButtonIsEnabled;
			}

			set
			{
				this.temperatureDisplayButtonIsEnabled = value;
				this.OnPropertyChanged("TemperatureDisplayButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating whether the concentration display button is enabled
		/// </summary>
		public bool ConcentrationDisplayButtonIsEnabled
		{
			get
			{
				return this.concentrationDisplayButtonIsEnabled;
			}

			set
			{
				this.concentrationDisplayButtonIsEnabled = value;
				this.OnPropertyChanged("ConcentrationDisplayButtonIsEnabled");
			}
		}

		/// <summary>
		/// gets or sets a value indicating the visibility of the horizontal scrollbar
		/// </summary>
		public Visibility HorizontalScrollbarVisibility
		{
			get
			{
				return this.horizontalScrollbarVisibility;
			}

			set
			{
				this.horizontalScrollbarVisibility = value;
				this.OnPropertyChanged("HorizontalScrollbarVisibility");
			}
		}

		/// <summary>
		/// gets or sets a value indicating the visibility of the vertical scrollbar
		/// </summary>
		public Visibility VerticalScrollbarVisibility
		{
			get
			{
				return this.verticalScrollbarVisibility;
			}

			set
			{
				this.verticalScrollbarVisibility = value;
				this.OnPropertyChanged("VerticalScrollbarVisibility");
			}
		}

		/// <summary>
		/// gets or sets a value indicating the value of the vertical scrollbar
		/// </summary>
		public double VerticalScrollbarValue
		{
			get
			{
				return this.verticalScrollbarValue;
			}

			set
			{
				this.verticalScrollbarValue = value;
				this.OnPropertyChanged("VerticalScrollbarValue");
				// The content moves up by the scroll amount and the legend moves down by the same
				// amount, so the legend stays 5 pixels below the visible top edge. A scroll of 120
				// gives an offset of -120 and a legend top of 125.
				this.OffsetY2D = -value;
				this.Legend.SetTop((float)(value + 5));
				this.DrawingNeeded = true;
			}
		}

		/// <summary>
		/// gets or sets a value indicating the value of the horizontal scrollbar
		/// </summary>
		public double HorizontalScrollbarValue
		{
			get
			{
				return this.horizontalScrollbarValue;
			}

			set
			{
				this.horizontalScrollbarValue = value;
				this.OnPropertyChanged("HorizontalScrollbarValue");
				// This works the same way as the vertical case: the legend stays 5 pixels from the
				// visible left edge while the slices scroll under it.
				this.OffsetX2D = -value;
				this.Legend.SetLeft((float)(value + 5));
				this.DrawingNeeded = true;
			}
		}

		/// <summary>
		/// gets or sets a value indicating the maximum of the vertical scrollbar
		/// </summary>
		public double VerticalScrollbarMaximum
		{
			get
			{
				return this.verticalScrollbarMaximum;
			}

			set
			{
				this.verticalScrollbarMaximum = value;
				this.OnPropertyChanged("VerticalScrollbarMaximum");
			}
		}

		/// <summary>
		/// gets or sets a value indicating the maximum of the horizontal scrollbar
		/// </summary>
		public double HorizontalScrollbarMaximum
		{
			get
			{
				return this.horizontalScrollbarMaximum;
			}

			set
			{
				this.horizontalScrollbarMaximum = value;
				this.OnPropertyChanged("HorizontalScrollbarMaximum");
			}
		}

		public bool PrimaryLevelExists
		{
			get
			{
				// PrimaryLevelUp, PrimaryLevelDown, PrimaryLevelClose and PrimaryPickLevel index
				// slot 0 without a check, so their availability should follow this value.
				return project != null && this.BuildingSliceControls.Count > 0;
			}
		}

		public ObservableCollection<Control> LevelMenus
		{
			get
			{
				return this.levelMenus;
			}

			set
			{
				this.levelMenus = value;
				this.OnPropertyChanged("LevelMenus");
			}
		}

		/// <summary>
		/// gets or sets timer tick timing for max play speed
		/// </summary>
		public int MinAnimationTime
		{
			get
			{
				return this.minAnimationTime;
			}

			set
			{
				this.minAnimationTime = value;
				// The same value becomes AnimController.Duration in UpdateDisplay. One setting
				// therefore controls both the play tick rate and the length of each step's
				// animation. PlayTimer must already exist when this is set.
				this.PlayTimer.Interval = new TimeSpan(0, 0, 0, 0, this.minAnimationTime);
			}
		}

		/// <summary>
		/// gets or sets the display type (concentration, pressure, temperature, density)
		/// </summary>
		public BuildingSlice.eDisplayType DisplayType
		{
			get
			{
				return this.displayType;
			}

			set
			{
				// Nothing happens while no project is loaded or when the value is unchanged, so
				// the slices and legend are not rebuilt needlessly.
				if (value != this.displayType && project != null)
				{
					// With no species there is nothing to show as concentrations, so Pressures is
					// chosen. The early return leaves the check flags, slices and legend in their
					// previous state.
					if (project.ContamElements.nCtms == 0 && value == BuildingSlice.eDisplayType.Concentrations)
					{
						this.displayType = BuildingSlice.eDisplayType.Pressures;
						return;
					}
					else if (value == BuildingSlice.eDisplayType.Density || value == BuildingSlice.eDisplayType.Pressures
						|| value == BuildingSlice.eDisplayType.Temperatures)
					{
						// Density, pressure and temperature all come from zone flow data. Without
						// that data the setter falls back to concentrations.
						if (!project.Results.ZoneFlowDataAvailable)
						{
							this.displayType = BuildingSlice.eDisplayType.Concentrations;
						}
						else
						{
							this.displayType = value;
						}
					}
					else
					{
						this.displayType = value;
					}

					// Exactly one display button ends up checked, matching the type that was
					// actually applied and not necessarily the one requested.
					this.ConcentrationDisplayButtonIsChecked = this.displayType == BuildingSlice.eDisplayType.Concentrations;
					this.DensityDisplayButtonIsChecked = this.displayType == BuildingSlice.eDisplayType.Density;
					this.PressureDisplayButtonIsChecked = this.displayType == BuildingSlice.eDisplayType.Pressures;
					this.TemperatureDisplayButtonIsChecked = this.displayType == BuildingSlice.eDisplayType.Temperatures;

					if (this.BuildingSliceControls != null)
					{
						foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
						{
							Slice.BuildingSlice.DisplayType = this.displayType;
						}

						this.CreateLegend();

						this.UpdateDisplay();
					}
				}
			}
		}

		/// <summary>
		/// Constructor for the View model
		/// Its hard to use a viewmodel in Winforms when it needs a reference to the glcontrol
		/// </summary>
		/// <param name="Control">OpenTK glcontrol that will draw all of the shapes</param>
		/// <param name="DateBox">A textbox in the UI used to display the date.</param>
		/// <param name="TimeBox">A textbox in the UI used to display the time</param>
		public MainWindowViewModel(global::OpenTK.GLControl Control, UserControl1 DateBox, UserControl1 TimeBox)
			: base(Control)
		{
			this.PressureRanges = new ObservableCollection<Range>();

			this.TemperatureRanges = new ObservableCollection<Range>();

			this.DensityRanges = new ObservableCollection<Range>();

			this.BuildingSliceControls = new ObservableCollection<OpenGLDrawable>();
			// The handler relabels the slices after every insert or remove, because each label
			// carries the slice's position.
			this.BuildingSliceControls.CollectionChanged += this.BuildingSliceControls_CollectionChanged;

			this.FlowRanges = new ObservableCollection<Range>();

			this.PlayStopWatch = new Stopwatch();

			this.PauseIconVisibility = Visibility.Collapsed;

			this.VerticalScrollbarVisibility = Visibility.Collapsed;

			this.HorizontalScrollbarVisibility = Visibility.Collapsed;

			this.PreviousTimeStepButtonIsEnabled = true;
			this.NextTimeStepButtonIsEnabled = true;

			this.DateBox = DateBox;
			this.TimeBox = TimeBox;

			// PlayTimer must be created before MinAnimationTime is set below, because that setter
			// writes the timer interval.
			this.PlayTimer = new DispatcherTimer();
			this.PlayTimer.Tick += this.PlayTimer_Tick;
			// This 500 ms interval is replaced by 250 ms when MinAnimationTime is set below.
			this.PlayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);

			// The project is normally null at this point, so the DisplayType setter does nothing.
			// That is why the check flag is also set directly on the next line.
			this.DisplayType = BuildingSlice.eDisplayType.Concentrations;
			this.ConcentrationDisplayButtonIsChecked = true;

			this.HudFont = new Font(System.Drawing.FontFamily.GenericSansSerif, 10.0f);
			this.HudTextPrinter = new TextPrinter(TextQuality.High);

			// The legend must exist before zoom is set below. The zoom setter runs
			// LayoutBuildingSlices, which sets the scrollbar values, and those setters move the
			// legend.
			this.Legend = new Container2D();
			this.Legend.SetDrawFunction(OpenGLViewModel._2D.Container2DDrawFunction.Draw);
			// A width of 150 at left 5 is why LayoutBuildingSlices places the slices from x = 160.
			this.Legend.SetWidth(150.0f);
			this.Legend.SetHeight(230.0f);
			this.Legend.SetLeft(5.0f);
			this.Legend.SetTop(5.0f);

			this.IndividualThingsToDraw2D.Add(this.Legend);

			this.WinFormsTooltipComponent = new System.Windows.Forms.ToolTip();

			// The collection itself is registered for drawing, so slices added or removed later
			// are drawn without registering them again.
			this.ListsofThingsToDraw2D.Add(this.BuildingSliceControls);

			this.MinAnimationTime = 250;

			// Setting zoom also performs the first layout against the current GlControl size.
			this.zoom = 2.0f;

			// This is a placeholder menu until CreateLevelMenus builds the real one.
			this.LevelMenus = new ObservableCollection<Control>();
			MenuItem temp = new MenuItem();
			temp.Header = "No Levels";
			this.LevelMenus.Add(temp);
		}

		/// <summary>
		/// changes the names of the building slices to display the level
		/// </summary>
		/// <param name="sender">sender of the event</param>
		/// <param name="e">Arguments of the event</param>
		private void BuildingSliceControls_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.RenameSlices();

			this.OnPropertyChanged("PrimaryLevelExists");
		}

		/// <summary>
		/// Changes the names of the slices to include the level
		/// </summary>
		private void RenameSlices()
		{
			// because the index in the slices list is out of order, we need to get the info from the actual data
			int level = 1;
			foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
			{
				// A label is the slice's 1-based position in the collection followed by its name.
				// For example, the third slice showing "Level 2" becomes "[3] Level 2".
				// CreateLevelMenus depends on the "[" to place its access key.
				Slice.SliceName.Text = "[" + level.ToString() + "] " + Slice.BuildingSlice.Name;
				level++;
			}
		}

		/// <summary>
		/// Play timer tick
		/// </summary>
		/// <param name="sender">the timer</param>
		/// <param name="e">event info</param>
		private void PlayTimer_Tick(object sender, EventArgs e)
		{
			// Each tick advances 1 + TimestepsToSkip steps. With a skip of 2, the index goes from
			// 10 to 13.
			project.Results.SetTimeIndex(project.Results.TimeIndex + 1 + this.TimestepsToSkip);
		}

		/// <summary>
		/// This gets called before the constructor.  
		/// but we cant set any reference to the GL control because we don't 
		/// have an instance of the viewmodel yet
		/// </summary>
		/// <param name="ControlSize">size of the gl control</param>
		public override void GLElement_SizeChanged(System.Drawing.Size ControlSize)
		{
			base.GLElement_SizeChanged(ControlSize);

			// Row wrapping depends on the control width, so the slices are laid out again after
			// each resize.
			this.LayoutBuildingSlices();

			this.DrawingNeeded = true;
		}

		/// <summary>
		/// Layout all of the building slices so that they don't overlap
		/// </summary>
		public void LayoutBuildingSlices()
		{
			float left, top;

			// top margin
			float Bottom = 0;
			float RightMost = 0;

			int columnscounter = 1;
			// The legend spans x = 5 to 155, and a 5-pixel gap puts the first column at 160.
			left = 160;  // place them all to be to the right of the legend
			top = 5;
			foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
			{
				// A slice that does not fit in the remaining width wraps to a new row. The only
				// exception is the very first slice, which stays at 160 even when it is wider than
				// the control. columnscounter never resets, so every later slice may wrap.
				if (left + Slice.Width > this.GlControl.Width)  // is this going off the right side?
				{
					if (columnscounter > 1)			// are we not in the first column?
					{
						// go to a new row
						left = 160;  // place them all to be to the right of the legend
						top += 5 + Slice.Height;
					}
				}

				// RightMost tracks the widest slice plus 10, not the right edge of a row, and the
				// horizontal check adds the 160-pixel legend column. For example, a widest slice
				// of 800 in a 900-wide control gives 810 + 160 = 970, which means a scroll maximum
				// of 70.
				RightMost = Math.Max(RightMost, Slice.Width + 10);
				// Bottom includes a 5-pixel margin below the lowest slice.
				Bottom = Math.Max(Bottom, top + 5 + Slice.Height);

				Slice.SetTop(top);
				Slice.SetLeft(left);
				left += 5 + Slice.Width;

				columnscounter++;
			}

			// least preferred scrollbar values
			if (Bottom > this.GlControl.Height)
			{
				// For example, a bottom of 700 in a 600-high control gives a maximum of 100. A
				// current value above the new maximum is clamped so the view cannot rest past the
				// content.
				this.VerticalScrollbarVisibility = Visibility.Visible;
				this.VerticalScrollbarMaximum = Bottom - this.GlControl.Height;
				if (this.VerticalScrollbarValue > this.VerticalScrollbarMaximum)
				{
					this.VerticalScrollbarValue = this.VerticalScrollbarMaximum;
				}
			}
			else  // maybe the legend is too big
			{
				// Short slices can still leave the legend taller than the control. The extra 10
				// allows for the 5-pixel margins above and below it.
				if (this.Legend.Height + 10 > this.GlControl.Height)
				{
					this.VerticalScrollbarVisibility = Visibility.Visible;
					this.VerticalScrollbarMaximum = this.Legend.Height + 10 - this.GlControl.Height;
					if (this.VerticalScrollbarValue > this.VerticalScrollbarMaximum)
					{
						this.VerticalScrollbarValue = this.VerticalScrollbarMaximum;
					}
				}
				else
				{
					this.VerticalScrollbarVisibility = Visibility.Collapsed;
					// Resetting the value to 0 also puts the legend back at top 5 through the
					// scrollbar setter.
					this.VerticalScrollbarValue = 0;
				}
			}

			if (RightMost + 160 > this.GlControl.Width)
			{
				this.HorizontalScrollbarVisibility = Visibility.Visible;
				this.HorizontalScrollbarMaximum = RightMost + 160 - this.GlControl.Width;
				if (this.HorizontalScrollbarValue > this.HorizontalScrollbarMaximum)
				{
					this.HorizontalScrollbarValue = this.HorizontalScrollbarMaximum;
				}
			}
			else
			{
				this.HorizontalScrollbarVisibility = Visibility.Collapsed;
				this.HorizontalScrollbarValue = 0;
			}
		}

		/// <summary>
		/// Glinitialized gets called first
		/// so we can set the OpenTK clear color
		/// </summary>
		public override void GlInitialized()
		{
			base.GlInitialized();
			GL.ClearColor(Color.DimGray);
		}

		/// <summary>
		/// Mouse moved over the gl control
		/// </summary>
		/// <param name="sender">the GLcontrol control that sent the event</param>
		/// <param name="MousePosition">the mouse location in the control</param>
		/// <param name="LeftMouseButtonPressed">true if the left mouse button is down false if not</param>
		public override void GLElement_GLMouseMove(object sender, System.Windows.Point MousePosition, bool LeftMouseButtonPressed)
		{
			double MouseMoveX = this.PreviousMousePosition.X - MousePosition.X;
			double MouseMoveY = this.PreviousMousePosition.Y - MousePosition.Y;

			this.PreviousMousePosition = new System.Windows.Point(MousePosition.X, MousePosition.Y);
			// The pick is made by color under the cursor. A null result means empty background,
			// and the tooltip is hidden.
			OpenGLDrawable TooltipDrawable = this.ColorPickTest((int)MousePosition.X, (int)MousePosition.Y);
			if (TooltipDrawable != null)
			{
				// Every drawable that ColorPickTest can return must implement ITooltip, because
				// the cast result is used without a null check.
				var tool = TooltipDrawable as ITooltip;
				this.WinFormsTooltipComponent.SetToolTip(this.GlControl, tool.Tooltip);
			}
			else
			{
				this.WinFormsTooltipComponent.Hide(this.GlControl);
			}
		}

		public override void GlControl_MouseDown(object sender, MouseEventArgs e)
		{
			OpenGLDrawable TooltipDrawable = this.ColorPickTest(e.X, e.Y);
			if (TooltipDrawable != null)
			{
				var tool = TooltipDrawable as ITooltip;
				this.WinFormsTooltipComponent.SetToolTip(this.GlControl, tool.Tooltip);
			}

			if (TooltipDrawable != null)
			{
				// Likewise, every pickable drawable must implement IClickable for the click to
				// reach it.
				var clickable = TooltipDrawable as IClickable;
				clickable.Click();
			}
		}

		/// <summary>
		/// Inspects the levels and makes some initial building slices
		/// </summary>
		private void ProcessLevels()
		{
			// This must run before the sketch pad size and the primary slice are set, because both
			// use cMaxCol and cMaxRow.
			this.FindBuildingMaxRowCol();

			this.SketchPadWidth = this.cMaxCol;
			this.SketchPadHeight = this.cMaxRow;

			project.UseSkecthArrays(false);
			// The primary slice replaces all existing slices, including any cross sections.
			this.BuildingSliceControls.Clear();

			var bsv = new BuildingSliceControl(this.HudTextPrinter, this.HudFont, this, project.levels);
			ObservableCollection<Range> ConcentrationRanges = null;
			// This stays null when the project has no species, and the slice then gets no
			// concentration ranges.
			if (cCurrentContam != null)
			{
				ConcentrationRanges = cCurrentContam.ConcenRanges;
			}

			bsv.BuildingSlice.LoadSlice(
				project, 
				0, 
				this.cMaxCol, 
				this.cMaxRow, 
				this.DisplayType, 
				this.zoom, 
				this.showPathFlows, 
				this.showTermFlows, 
				this.showDuctFlows,
				this.oneDZoneDisplay,
				ConcentrationRanges,
				this.AnimController);  // level 0, which is primary
			// Index 0 is the primary slot used by the Primary* methods and by the command-bound
			// first entry in the level menu.
			this.BuildingSliceControls.Insert(0, bsv);
			bsv.CloseSlice += this.bsv_CloseSlice;
			bsv.LevelChange += this.SliceControl_LevelChange;
			
			this.LayoutBuildingSlices();
		}

		/// <summary>
		/// handles when a building slice decided to change levels
		/// </summary>
		/// <param name="Sender">the slice</param>
		private void SliceControl_LevelChange(OpenGLDrawable Sender)
		{
			// Slice labels contain the level name, so they are rebuilt when a slice changes level.
			this.RenameSlices();
			this.UpdateDisplay();
		}

		/// <summary>
		/// finds the most extreme row and column in the environment
		/// </summary>
		private void FindBuildingMaxRowCol()
		{
			this.cMaxCol = 0;
			this.cMaxRow = 0;

			// Find the Most Extreme Rows and Columns in the Building Environment
			for (int i = 1; i <= project.levels.Count; i++)
			{
				// project.levels is indexed 1 to Count here, not from 0.
				ILevel lvl = project.levels[i];
				for (int iIndex = 0; iIndex < lvl.Icons.Count; iIndex++)
				{
					clsIcon icn = lvl.Icons[iIndex];
					// Only wall and duct icons define the extent. Other icons lying beyond them do
					// not enlarge the grid.
					if ((BuildingSlice.IsWall(icn.icon)) || (BuildingSlice.IsDuct(icn.icon)))
					{
						if (icn.row > this.cMaxRow)
						{
							this.cMaxRow = icn.row;
						}

						if (icn.col > this.cMaxCol)
						{
							this.cMaxCol = icn.col;
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates the color gradient legend
		/// </summary>
		public void CreateLegend()
		{
			// can't create the legend if theres nothing to draw
			if (!project.Results.LinkDataAvailable
				&& !project.Results.ZoneFlowDataAvailable
				&& !project.Results.ZoneMassDataAvailable)
			{
				// The method returns without clearing anything, so the previous legend stays
				// drawn.
				return;
			}

			// Build the Legend for the Color Gradient
			ObservableCollection<Range> Ranges;
			UnitTypes LegendUnits;
			short LegendDefaultUnit;
			switch (this.DisplayType)
			{
				case BuildingSlice.eDisplayType.Concentrations:
				// The default case also lands here, so whenever there is data to show, this path
				// requires cCurrentContam to be non-null.
				default:
					Ranges = cCurrentContam.ConcenRanges;
					LegendUnits = cCurrentContam.GetConcUnitType();
					LegendDefaultUnit = cCurrentContam.DefaultConcentrationUnits;
					break;
				case BuildingSlice.eDisplayType.Pressures:
					Ranges = this.PressureRanges;
					LegendUnits = UnitTypes.Pressure;
					LegendDefaultUnit = project.PressureUnits;
					break;
				case BuildingSlice.eDisplayType.Density:
					Ranges = this.DensityRanges;
					LegendUnits = UnitTypes.Density;
					LegendDefaultUnit = project.DensityUnits;
					break;
				case BuildingSlice.eDisplayType.Temperatures:
					Ranges = this.TemperatureRanges;
					LegendUnits = UnitTypes.Temperature;
					LegendDefaultUnit = project.TemperatureUnits;
					break;
			}

			Text2D PartDisplayBlurbText = new Text2D(this.HudTextPrinter, this.HudFont);
			PartDisplayBlurbText.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
			PartDisplayBlurbText.Left = 7;
			PartDisplayBlurbText.Top = 7;

			Text2D TypeDisplayBlurbText = new Text2D(this.HudTextPrinter, this.HudFont);
			TypeDisplayBlurbText.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
			TypeDisplayBlurbText.Left = 7;
			TypeDisplayBlurbText.Top = 22;
			UnitStrings Blurbs = new UnitStrings();
			
			// The legend is rebuilt from scratch on every call.
			this.Legend.IndividualThingsToDraw.Clear(); // Remove the Old Legend

			// Make the Labels
			switch (this.DisplayType)
			{
				case BuildingSlice.eDisplayType.Concentrations:
				default:
					PartDisplayBlurbText.Text = "Concentration";
					switch (LegendUnits)
					{
						case UnitTypes.ConcentrationM:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationM[LegendDefaultUnit];
							break;
						case UnitTypes.ConcentrationMD:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationMD[LegendDefaultUnit];
							break;
						case UnitTypes.ConcentrationMP:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationMP[LegendDefaultUnit];
							break;
						case UnitTypes.ConcentrationMDP:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationMDP[LegendDefaultUnit];
							break;
						case UnitTypes.ConcentrationP:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationP[LegendDefaultUnit];
							break;
						case UnitTypes.ConcentrationN:
							TypeDisplayBlurbText.Text = Blurbs.ConcentrationN[LegendDefaultUnit];
							break;
					}

					break;
				case BuildingSlice.eDisplayType.Pressures:
					PartDisplayBlurbText.Text = "Pressure";
					TypeDisplayBlurbText.Text = Blurbs.Pressure[LegendDefaultUnit];
					break;
				case BuildingSlice.eDisplayType.Density:
					PartDisplayBlurbText.Text = "Density";
					TypeDisplayBlurbText.Text = Blurbs.Density[LegendDefaultUnit];
					break;
				case BuildingSlice.eDisplayType.Temperatures:
					PartDisplayBlurbText.Text = "Temperature";
					TypeDisplayBlurbText.Text = Blurbs.Temperature[LegendDefaultUnit];
					break;
			}

			this.Legend.IndividualThingsToDraw.Add(PartDisplayBlurbText);
			this.Legend.IndividualThingsToDraw.Add(TypeDisplayBlurbText);

			// In the layout, the titles sit at y = 7 and 22, and the color boxes start at 45, each
			// 25 high. Each label sits 5 above its box's lower edge and shows that range's Bottom,
			// converted from stored units into the display unit. Six ranges fill from 45 to 195.
			int height = 45;
			foreach (Range r in Ranges)
			{
				Polygon2D box = new Polygon2D();
				box.SetDrawFunction(OpenGLViewModel._2D.Polygon2DDrawFunction.Draw);
				box.SetColor(r.PosColor);
				box.Points.Add(new Vector2(10, height));
				box.Points.Add(new Vector2(20, height));
				box.Points.Add(new Vector2(20, height + 25));
				box.Points.Add(new Vector2(10, height + 25));
				height += 25;
				this.Legend.IndividualThingsToDraw.Add(box);

				// text box
				Text2D txt = new Text2D(this.HudTextPrinter, this.HudFont);
				txt.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
				txt.Left = 28;
				txt.Top = height - 5;
				double LegendValue;
				switch (this.DisplayType)
				{
					case BuildingSlice.eDisplayType.Concentrations:
					default:
						// The species is set on each pass so the conversion below uses the current
						// species.
						ConcentrationConverter.SpeciesForConversion = cCurrentContam;
						switch (LegendUnits)
						{
							case UnitTypes.ConcentrationM:
								LegendValue = ConcentrationConverter.Unit_Convert_M(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
							case UnitTypes.ConcentrationMD:
								// MD goes through UnitConvert_All, the same call used for MDP and
								// for any unlisted type.
								LegendValue = ConcentrationConverter.UnitConvert_All(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
							case UnitTypes.ConcentrationMP:
								LegendValue = ConcentrationConverter.Unit_Convert_MP(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
							case UnitTypes.ConcentrationMDP:
							default:
								LegendValue = ConcentrationConverter.UnitConvert_All(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
							case UnitTypes.ConcentrationP:
								LegendValue = ConcentrationConverter.Unit_Convert_P(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
							case UnitTypes.ConcentrationN:
								LegendValue = ConcentrationConverter.Unit_Convert_N(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
								break;
						}

						break;
					case BuildingSlice.eDisplayType.Pressures:
						LegendValue = PressureConverter.UnitConvert(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
						break;
					case BuildingSlice.eDisplayType.Density:
						LegendValue = DensityConverter.UnitConvert(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
						break;
					case BuildingSlice.eDisplayType.Temperatures:
						LegendValue = TemperatureConverter.UnitConvert(r.Bottom, LegendDefaultUnit, UnitDirection.ConvertFrom);
						break;
				}

				txt.Text = NumberFormater.Format(LegendValue);
				this.Legend.IndividualThingsToDraw.Add(txt);
			}

			// In the flow section, the "Air Flow" title goes 15 below the last box, the unit text
			// 15 further down, and the flow boxes start 25 after that. For example, with
			// concentration boxes ending at 195: title at 210, unit at 225, boxes from 250, six
			// ranges ending at 400, and a legend height of 420.
			if (this.ShowDuctFlows || this.ShowPathFlows || this.ShowTermFlows)
			{
				Text2D PartDisplayBlurbText2 = new Text2D(this.HudTextPrinter, this.HudFont);
				PartDisplayBlurbText2.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
				PartDisplayBlurbText2.Left = 7;
				PartDisplayBlurbText2.Top = height + 15;
				PartDisplayBlurbText2.Text = "Air Flow";
				height = height + 15;

				this.Legend.IndividualThingsToDraw.Add(PartDisplayBlurbText2);

				Text2D TypeDisplayBlurbText2 = new Text2D(this.HudTextPrinter, this.HudFont);
				TypeDisplayBlurbText2.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
				TypeDisplayBlurbText2.Left = 7;
				TypeDisplayBlurbText2.Top = height + 15;
				height += 40;

				TypeDisplayBlurbText2.Text = Blurbs.Flow[project.FlowUnits];
				this.Legend.IndividualThingsToDraw.Add(TypeDisplayBlurbText2);

				foreach (Range r in this.FlowRanges)
				{
					Polygon2D box = new Polygon2D();
					box.SetDrawFunction(OpenGLViewModel._2D.Polygon2DDrawFunction.Draw);
					box.SetColor(r.PosColor);
					box.Points.Add(new Vector2(10, height));
					box.Points.Add(new Vector2(20, height));
					box.Points.Add(new Vector2(20, height + 25));
					box.Points.Add(new Vector2(10, height + 25));
					height += 25;
					this.Legend.IndividualThingsToDraw.Add(box);

					// text box
					Text2D txt = new Text2D(this.HudTextPrinter, this.HudFont);
					txt.SetDrawFunction(OpenGLViewModel._2D.Text2DDrawFunction.Draw);
					txt.Left = 28;
					txt.Top = height - 5;

					txt.Text = NumberFormater.Format(FlowConverter.UnitConvert(r.Bottom, project.FlowUnits, UnitDirection.ConvertFrom));
					this.Legend.IndividualThingsToDraw.Add(txt);
				}
			}

			// Redraw the Building
			this.Legend.SetHeight(height + 20);
			this.DrawingNeeded = true;
			// A new legend height changes whether vertical scrolling is needed, so the layout runs
			// again.
			this.LayoutBuildingSlices();
		}

		/// <summary>
		/// Sets the values of the individual slices to reflect current information
		/// </summary>
		public void UpdateDisplay()
		{
			// The animation items are rebuilt from scratch on each refresh, and every slice adds
			// its own items again. The duration follows MinAnimationTime.
			this.AnimController.Reset();
			this.AnimController.Duration = this.MinAnimationTime;
			this.AnimController.Items.Clear();
			foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
			{
				// Each slice uses its own display type, and the DisplayType setter keeps these in
				// step with the global type.
				switch (Slice.BuildingSlice.DisplayType)
				{
					case BuildingSlice.eDisplayType.Concentrations:
						if (project.Results.ZoneMassDataAvailable)
						{
							Slice.BuildingSlice.UpdateConcDisplay(
								project,
								cCurrentContam.ConcenRanges,
								ContamNumber,
								this.oneDZoneDisplay,
								this.AnimationEnabled,
								this.AnimController);
						}

						break;
					case BuildingSlice.eDisplayType.Density:
						if (project.Results.ZoneFlowDataAvailable)
						{
							Slice.BuildingSlice.UpdateDensityDisplay(
								project,
								this.DensityRanges,
								this.AnimationEnabled,
								this.AnimController);
						}

						break;
					case BuildingSlice.eDisplayType.Pressures:
						if (project.Results.ZoneFlowDataAvailable)
						{
							Slice.BuildingSlice.UpdatePressureDisplay(
								project,
								this.PressureRanges,
								this.AnimationEnabled,
								this.AnimController);
						}

						break;
					case BuildingSlice.eDisplayType.Temperatures:
						if (project.Results.ZoneFlowDataAvailable)
						{
							Slice.BuildingSlice.UpdateTemperatureDisplay(
								project,
								this.TemperatureRanges,
								this.AnimationEnabled,
								this.AnimController);
						}

						break;
				}

				// MaxFlowInfo is assigned only when a sim with link data is loaded. Until then,
				// flows are not drawn.
				if (this.MaxFlowInfo != null)
				{
					Slice.BuildingSlice.UpdateFlowDisplay(
						this.MaxFlowInfo.MaxFlow,
						this.MaxFlowInfo.MaxAbsPressDiff,
						this.FlowRanges,
						this.AnimationEnabled,
						this.AnimController);
				}
			}

			this.DrawingNeeded = true;
		}

		/// <summary>
		/// reload results at the current timestep
		/// </summary>
		public void ReadCurrentResults()
		{
			// Each kind of result is read only when the sim file contains it. Ambient conditions
			// are always read.
			if (project.Results.ZoneFlowDataAvailable)
			{
				project.Results.ReadAllCurrentNodeConditions();
			}

			if (project.Results.ZoneMassDataAvailable)
			{
				project.Results.ReadAllCurrentNodeConcentrations();

				// 1D zone concentrations for the current species come from the separate rz1 file.
				if (this.oneDZoneDisplay)
				{
					project.Results.ReadRz1(this.rz1FileName, ContamNumber, project.ZoneList);
				}
			}

			project.Results.ReadCurrentAmbientConditions();
			if (project.Results.LinkDataAvailable)
			{
				project.Results.ReadAllCurrentLinkFlows();
			}
		}

		#region Play/Stop

		/// <summary>
		/// Start playing the sim in the selected department
		/// </summary>
		public void Play()
		{
			// Without any result data the timer does not start, and a message is shown instead.
			if (project.Results.ZoneFlowDataAvailable
				|| project.Results.ZoneMassDataAvailable
				|| project.Results.LinkDataAvailable)
			{
				this.playingState = PlayingStates.Playing;
				this.PlayTimer.Start();
				this.PauseIconVisibility = Visibility.Visible;
				this.PlayIconVisibility = Visibility.Collapsed;

				// Manual stepping is disabled while the timer is advancing the index.
				this.NextTimeStepButtonIsEnabled = false;
				this.PreviousTimeStepButtonIsEnabled = false;
			}
			else
			{
				MessageBox.Show("No results are loaded.", "No Results", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		/// <summary>
		/// Pause At the current time step
		/// </summary>
		public void Pause()
		{
			this.playingState = PlayingStates.NotPlaying;
			this.PauseIconVisibility = Visibility.Collapsed;
			this.PlayIconVisibility = Visibility.Visible;

			this.NextTimeStepButtonIsEnabled = true;
			this.PreviousTimeStepButtonIsEnabled = true;

			this.PlayTimer.Stop();
		}

		/// <summary>
		/// Stop at the start of the sim
		/// </summary>
		public void Stop()
		{
			this.playingState = PlayingStates.NotPlaying;
			this.PauseIconVisibility = Visibility.Collapsed;
			this.PlayIconVisibility = Visibility.Visible;

			this.NextTimeStepButtonIsEnabled = true;
			this.PreviousTimeStepButtonIsEnabled = true;

			// The date is reset before the time index, so index 0 refers to the start day.
			project.Results.SetDate(project.Results.StartDate);
			project.Results.SetTimeIndex(0);
			this.PlayTimer.Stop();
		}

		#endregion

		/// <summary>
		/// Loads Sim File
		/// </summary>
		/// <param name="SimFileName">filename of the sim, as this is the primary reader</param>
		public void NewSimFile(string SimFileName)
		{
			// This cast relies on NewProject having installed a ContamRVSimReader as
			// project.Results.
			ContamRVSimReader reader = (ContamRVSimReader)project.Results;

			// create all the concentration ranges
			if (project.Results.ZoneMassDataAvailable)
			{
				// The maxima must be found before ReadProjectConfigFile below. The default ranges
				// are built from MaxCCValue, MaxPressureInfo and MaxFlowInfo.
				reader.FindMaxContamCCs(project.ContamElements, project.ZoneList, project.JctList);
			}

			if (project.Results.ZoneFlowDataAvailable)
			{
				this.MaxPressureInfo = reader.FindMaxPressure(project.ZoneList);
			}

			if (project.Results.LinkDataAvailable)
			{
				this.MaxFlowInfo = reader.FindMaxFlow(project.PathList, project.DuctList);
			}
			else
			{
				// Without link data, the current flow flags are pushed to the slices and the
				// legend is rebuilt.
				if (this.BuildingSliceControls != null && this.BuildingSliceControls.Count > 0)
				{
					this.CreateLegend();
					foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
					{
						Slice.BuildingSlice.ShowDuctFlows = this.showDuctFlows;
						Slice.BuildingSlice.ShowPathFlows = this.showPathFlows;
						Slice.BuildingSlice.ShowTermFlows = this.showTermFlows;
					}
				}
			}

			if (project.Results.ZoneFlowDataAvailable)
			{
				this.PressureDisplayButtonIsEnabled = true;
				this.DensityDisplayButtonIsEnabled = true;
				this.TemperatureDisplayButtonIsEnabled = true;
			}

			if (project.Results.ZoneMassDataAvailable)
			{
				this.ConcentrationDisplayButtonIsEnabled = true;
			}

			// Show Info in the Environment Data Box
			List<string> TimeBoxValues = new List<string>();
			foreach (int time in project.Results.TimesInCurrentDay())
			{
				TimeBoxValues.Add(TimeUtilities.IntTimeToStringTime(time));
			}

			this.TimeBox.SetAllEntries(TimeBoxValues);
			// This requires at least one time in the current day, because an empty list makes [0]
			// throw. The same applies to the dates below.
			this.TimeBox.SetValue(TimeBoxValues[0]);
			this.TimeBox.IsEnabled = true;

			List<string> DateBoxValues = new List<string>();
			foreach (short date in project.Results.DaysInSim())
			{
				DateBoxValues.Add(DateUtilities.IntDateToStringDate(date));
			}

			this.DateBox.SetAllEntries(DateBoxValues);
			this.DateBox.SetValue(DateBoxValues[0]);
			this.DateBox.IsEnabled = true;
			// The path is stored before ReadProjectConfigFile, which derives the cfg path from
			// SimFilePath.
			this.simFilePath = SimFileName; // overwrite with full path

			// Open Configuration file if there is one
			this.ReadProjectConfigFile();

			// MUST set Zoom after the Configuration is read so that all the 
			// Ranges will be in existance
			foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
			{
				Slice.BuildingSlice.Zoom = this.zoom;  // Needed to set the glcontrols properly SIze
			}

			// Whether 1D zones are displayed depends on files beside the sim and overrides the
			// config setting. The last four characters, ".sim", are replaced, so "house.sim" gives
			// "house.rxr" and "house.rz1".
			this.oneDZoneDisplay = false;
			if (this.oneDzoneFlag && File.Exists(SimFileName.Substring(0, SimFileName.Length - 4) + ".rxr")
				&& File.Exists(SimFileName.Substring(0, SimFileName.Length - 4) + ".rz1"))
			{
				this.rxrFileName = SimFileName.Substring(0, SimFileName.Length - 4) + ".rxr";
				this.rz1FileName = SimFileName.Substring(0, SimFileName.Length - 4) + ".rz1";
				
				// overrides any config file setting
				if (!project.Results.ReadRxr(this.rxrFileName, project.ZoneList)
				    && !project.Results.ReadRz1(this.rz1FileName, ContamNumber, project.ZoneList))
				{
					this.oneDZoneDisplay = true;
				}
			}

			// Results are read after the 1D setting is final, so the rz1 file is read only when
			// the display is on.
			this.ReadCurrentResults();

			// The config may have chosen a display type this sim cannot show.
			if (!project.Results.ZoneMassDataAvailable && this.DisplayType == BuildingSlice.eDisplayType.Concentrations)
			{
				// We need to change the display type because the config is not going to work.
				this.DisplayType = BuildingSlice.eDisplayType.Pressures;
			}

			if (!project.Results.ZoneFlowDataAvailable)
			{
				// We need to change the display type because the config is not going to work.
				this.DisplayType = BuildingSlice.eDisplayType.Concentrations;
			}
			
			// we are gonna fill in any ranges that are missing
			this.CreateLegend();
			this.UpdateDisplay();
		}

		private bool DoesProjectHave1DZone()
		{
			// does the project have 1d zones?
			if (project.RunControlData.sim_1dz == 0)
			{
				// When sim_1dz is zero the answer is false, whatever the zones contain.
				return false;
			}

			foreach (Zone z in project.ZoneList)
			{
				// One zone with cdaxis above zero is enough.
				if (z.cdaxis > 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Sets up default range values
		/// </summary>
		private void SetupDefaultRanges()
		{
			// Sets Up The Default Ranges
			if (project.Results.ZoneMassDataAvailable)
			{
				// create the concentration ranges
				for (int ctm = 0; ctm < project.ContamElements.nCtms; ctm++)
				{
					ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(ctm);
					// Each species gets 6 log-scaled ranges from 0 up to its own peak, expressed
					// in its default concentration units.
					float HighestValue = contam.MaxCCValue;
					float LowestValue = 0;
					contam.ConcenRanges = Ranges.CreateRanges(
						HighestValue,
						LowestValue,
						Ranges.Scaling.Log10,
						6,
						contam,
						ConcentrationConverter.UnitConvert,
						contam.DefaultConcentrationUnits);
				}
			}
			else
			{
				for (int ctm = 0; ctm < project.ContamElements.nCtms; ctm++)
				{
					ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(ctm);
					contam.ConcenRanges.Clear();
				}
			}

			if (project.Results.ZoneFlowDataAvailable)
			{
				// now that we have values, create the ranges
				this.PressureRanges = Ranges.CreatePresureRanges(this.MaxPressureInfo.MaxAbs, Ranges.Scaling.Log10, 5, PressureConverter.UnitConvert, project.PressureUnits);
				// Pressure gets 5 log-scaled ranges from the largest absolute value, while
				// temperature and density get 6 linear ranges between the Ranges limits. These
				// assignments replace the collections with new instances, so a collection
				// reference held from earlier keeps the old ranges. UpdateDisplay and CreateLegend
				// read the fields fresh on every call.
				this.TemperatureRanges = Ranges.CreateRanges(Ranges.HighestTemp, Ranges.LowestTemp, Ranges.Scaling.Linear, 6, null, TemperatureConverter.UnitConvert, project.TemperatureUnits);
				this.DensityRanges = Ranges.CreateRanges(Ranges.HighestDensity, Ranges.LowestDensity, Ranges.Scaling.Linear, 6, null, DensityConverter.UnitConvert, project.DensityUnits);
			}
			else
			{
				this.PressureRanges.Clear();
				this.TemperatureRanges.Clear();
				this.DensityRanges.Clear();
			}

			if (project.Results.LinkDataAvailable)
			{
				// Flow ranges are log-scaled from 0 to MaxFlowInfo.MaxFlow, which NewSimFile must
				// already have set.
				float MinFlow = 0;
				float MaxFlow = this.MaxFlowInfo.MaxFlow;
				this.FlowRanges = Ranges.CreateRanges(MaxFlow, MinFlow, Ranges.Scaling.Log10, 6, null, FlowConverter.UnitConvert, project.FlowUnits);
			}
			else
			{
				// Without data, the collections are emptied in place rather than replaced.
				this.FlowRanges.Clear();
			}
		}

		/// <summary>
		/// Allows a User to add a slice not along a level
		/// </summary>
		/// <param name="XSlice">is it a slice along an X slice, or y slice?</param>
		/// <param name="Number">The column or the row of the slice</param>
		/// <param name="Dir">The direction they are looking at the slice in</param>
		public void AddBuildingSlice(bool XSlice, int Number, BuildingSlice.enuDirection Dir)
		{
			// Number is a 1-based column when XSlice is true and a 1-based row otherwise.
			var bsv = new BuildingSliceControl(this.HudTextPrinter, this.HudFont, this, project.levels);
			bsv.BuildingSlice.LoadVerticalSlice(
				project,
				Number,
				XSlice,
				Dir,
				this.MaxCol,
				this.MaxRow,
				this.DisplayType,
				this.zoom,
				this.showPathFlows,
				this.showTermFlows,
				this.showDuctFlows);
			// A cross section has no level, so it gets no level buttons and no LevelChange
			// handler.
			bsv.HideLevelButtons();
			bsv.CloseSlice += this.bsv_CloseSlice;
			// The slice is appended after the level slices, so its label number follows theirs.
			this.BuildingSliceControls.Add(bsv);
			this.UpdateDisplay();
			
			this.LayoutBuildingSlices();
		}

		/// <summary>
		/// Lets a user create a building slice on a different level
		/// </summary>
		public void AddBuildingLevelSlice()
		{
			// This starts at level 0 like the primary slice, but it is appended at the end. Only
			// index 0 is treated as primary.
			var bsv = new BuildingSliceControl(this.HudTextPrinter, this.HudFont, this, project.levels);
			ObservableCollection<Range> ConcentrationRanges = null;
			if (cCurrentContam != null)
			{
				ConcentrationRanges = cCurrentContam.ConcenRanges;
			}

			bsv.BuildingSlice.LoadSlice(
				project, 
				0, 
				this.cMaxCol, 
				this.cMaxRow, 
				this.DisplayType, 
				this.zoom, 
				this.showPathFlows, 
				this.showTermFlows, 
				this.showDuctFlows, 
				this.oneDZoneDisplay,
				ConcentrationRanges,
				this.AnimController);  // level 0, which is primary
			this.BuildingSliceControls.Add(bsv);
			bsv.CloseSlice += this.bsv_CloseSlice;
			bsv.LevelChange += this.SliceControl_LevelChange;
			this.UpdateDisplay();
			this.LayoutBuildingSlices();
		}

		/// <summary>
		/// close the building slice control event handler
		/// </summary>
		/// <param name="Sender">the building slice control that sent the event</param>
		private void bsv_CloseSlice(OpenGLDrawable Sender)
		{
			// Removing the slice fires CollectionChanged, which renumbers the remaining labels.
			this.BuildingSliceControls.Remove(Sender);
			this.UpdateDisplay();
			this.LayoutBuildingSlices();
		}

		/// <summary>
		/// Open a new project
		/// </summary>
		/// <param name="Filename">Project Path and File Name</param>
		public void NewProject(string Filename)
		{
			// This is turned off first. Its setter refreshes the slices while the old project's
			// results are still open.
			this.oneDZoneDisplay = false;

			if (project != null)
			{
				project.Results.SimClose();
				// The handler is unsubscribed so the closing project can no longer call back into
				// this view model.
				project.SimDateTimeValueChange -= this.project_Sim_OnDateTimeChange;
			}

			this.TimeBox.IsEnabled = false;
			this.DateBox.IsEnabled = false;
			this.PressureDisplayButtonIsEnabled = false;
			this.DensityDisplayButtonIsEnabled = false;
			this.TemperatureDisplayButtonIsEnabled = false;
			this.ConcentrationDisplayButtonIsEnabled = false;

			// There are 2 huge speed hits when opening a project
			// the prjread call, and the processlevels call
			Stopwatch PrimaryTimer = new Stopwatch();
			Stopwatch SecondaryTimer = new Stopwatch();
			PrimaryTimer.Start();

			project = new clsProject(new clsConfiguration());
			// These overrides are installed before prjRead. Casts elsewhere in this class assume
			// ContamRVSpecies species and a ContamRVSimReader results object.
			project.ContamElements.OverrideSpeciesObject(new ContamRVSpecies());
			project.OverrideSimReaderOnject(new ContamRVSimReader());
			project.SimDateTimeValueChange += this.project_Sim_OnDateTimeChange;
			
			// prjRead returns false when the project was read. That is the path that opens the
			// views.
			if (project.prjRead(Filename, true) == false)
			{
				this.projectOpen = true;
				this.cPrjFilepath = Filename;

				// This is decided from the project alone. NewSimFile additionally requires the rxr
				// and rz1 files before it turns the display on.
				this.oneDzoneFlag = this.DoesProjectHave1DZone();

				if (project.ContamElements.nCtms > 0)
				{
					cCurrentContam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(0);
					ContamNumber = 1;
				}
				else
				{
					cCurrentContam = null;
					// ContamNumber = 0 does not touch cCurrentContam, which is why it is nulled
					// explicitly above.
					ContamNumber = 0;
				}

				SecondaryTimer.Start();
				// This needs the levels loaded and cCurrentContam chosen, because the primary
				// slice takes its concentration ranges from it.
				this.ProcessLevels();
				SecondaryTimer.Stop();
				SecondaryTimer.Reset();

				// Try and Open the Associated .sim File
				// It wouldn't make any sense if there was no .prj file
				if (File.Exists(Filename.Substring(0, Filename.Length - 4) + ".sim"))
				{
					// The sim path is the project path with its last four characters replaced, so
					// "house.prj" gives "house.sim".
					var simOpened = project.Results.SimOpen(Filename.Substring(0, Filename.Length - 4) + ".sim", project);
					if (simOpened)
					{
						this.NewSimFile(Filename.Substring(0, Filename.Length - 4) + ".sim");
					}
					else
					{
						// clear the title to show no sim file is open
						this.simFilePath = string.Empty;
					}
				}
				else
				{
					// if we dont find a .sim file, we need to ask the user for one
					// or we need to tell them its gonna be read only
					OpenFileDialog Dialog = new OpenFileDialog();
					MessageBoxResult Result = MessageBox.Show(
						"No Sim File was found.  Would you like to select one to use?",
						"No Sim File Found",
						MessageBoxButton.YesNo,
						MessageBoxImage.Question,
						MessageBoxResult.No);
					if (Result == MessageBoxResult.Yes)
					{
						Dialog.Filter = "Contam Simulation Files (*.sim)|*.sim";
						Dialog.FilterIndex = 1;
						Dialog.FileName = Filename.Substring(0, Filename.Length - 4) + ".sim";
						bool? Response;
						Response = Dialog.ShowDialog();
						if (Response == true)
						{
							if (project.Results.SimOpen(Dialog.FileName, project))
							{
								this.NewSimFile(Dialog.FileName);
							}
							else
							{
								this.simFilePath = string.Empty;
								this.UpdateDisplay();
							}
						}
						else
						{
							// clear the title to show no sim file is open
							this.simFilePath = string.Empty;
							this.UpdateDisplay();
						}
					}
				}

				this.DrawingNeeded = true;

				PrimaryTimer.Stop();
			}
			else
			{
				// no project is open: drop the views of the one before
				this.projectOpen = false;
				// Without this, slices from the previous project would keep drawing its data.
				this.BuildingSliceControls.Clear();
				this.DrawingNeeded = true;

				// clear the title to show no sim file is open
				this.simFilePath = string.Empty;
				this.cPrjFilepath = string.Empty;
			}
		}

		/// <summary>
		/// Event Handler for when Actual Physical Date and Time Changes
		/// </summary>
		/// <param name="CurrentDate">date as an integer, 1 = 1/1/20000, etc</param>
		/// <param name="Time_index">time as an integer</param>
		/// <param name="BeginningOfDay">beginning of the day time as a string, ie "12:00:00 AM"</param>
		/// <param name="EndOfDay">end of the day time as a string, ie "11:55:00 PM"</param>
		/// <param name="NumberOfTimeSteps">number of values the time index can go through</param>
		/// <param name="bolEndOfSim">true of the end of the simulation flag</param>
		private void project_Sim_OnDateTimeChange(short CurrentDate, int Time_index, string BeginningOfDay, string EndOfDay, int NumberOfTimeSteps, bool bolEndOfSim)
		{
			this.DateBox.SetValue(DateUtilities.IntDateToStringDate(CurrentDate));

			// Update the list of possible times if the time is out of the range
			if (!this.TimeBox.AllEntriesContains(project.Results.currentTimeString))
			{
				List<string> TimeBoxValues = new List<string>();
				foreach (int time in project.Results.TimesInCurrentDay())
				{
					TimeBoxValues.Add(TimeUtilities.IntTimeToStringTime(time));
				}

				this.TimeBox.SetAllEntries(TimeBoxValues);
			}

			this.TimeBox.SetValue(project.Results.currentTimeString);

			if (bolEndOfSim == true)
			{
				// At the end of the sim, Stop rewinds to the start date and index 0 before the
				// results below are read.
				this.Stop();
			}

			this.ReadCurrentResults();
			
			this.UpdateDisplay();
		}

		/// <summary>
		/// Reads the project configuration file
		/// </summary>
		public void ReadProjectConfigFile()
		{
			// Sets Up The Default Ranges
			this.SetupDefaultRanges();
			
			// Open and Read the Configuration file
			if (!File.Exists(this.SimFilePath.Substring(0, this.SimFilePath.Length - 4) + ".cfg"))
			{
				return;
			}

			// Read Configuration FIle
			try
			{
				Range TempRange;
				int Count, Index, RedValue, GreenValue, BlueValue, SpeciesIndex;
				// The cfg path is the sim path with its last four characters replaced, so
				// "house.sim" gives "house.cfg". Default ranges were set above, so every
				// collection has content even with no file, a wrong version, or a read error.
				using (StreamReader InFile = new StreamReader(this.SimFilePath.Substring(0, this.SimFilePath.Length - 4) + ".cfg"))
				{
					// Read Text Strings
					clsWaltonReader waltonReader = new clsWaltonReader(InFile, false);
					string recordid = waltonReader.ReadString(clsWaltonReader.ReadTypes.LineNoMax);
					// The first two values must be "ContamRV" and "3.0", in the order
					// WriteProjectConfigFile writes them.
					if (recordid == "ContamRV")
					{
						string versiontext = waltonReader.ReadString(clsWaltonReader.ReadTypes.LineNoMax);
						if (versiontext != "3.0")
						{
							this.SetupDefaultRanges();
							return;
						}

						// The fields are read by position only, so the order must match
						// WriteProjectConfigFile exactly. Each value goes through its property
						// setter, so reading one may rebuild the legend, redo the layout, or
						// refresh the slices.
						this.DisplayType = (BuildingSlice.eDisplayType)waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "Config File", "Display type setting");
						this.ShowPathFlows = waltonReader.ReadBoolean(clsWaltonReader.ReadTypes.LineNoMax);
						this.ShowDuctFlows = waltonReader.ReadBoolean(clsWaltonReader.ReadTypes.LineNoMax);
						this.ShowTermFlows = waltonReader.ReadBoolean(clsWaltonReader.ReadTypes.LineNoMax);
						this.zoom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "Config File", "Zoom Setting");
						this.AnimationEnabled = waltonReader.ReadBoolean(clsWaltonReader.ReadTypes.LineNoMax);
						this.MinAnimationTime = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "Config File", "Animation/Play Speed");
						this.TimestepsToSkip = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "Config File", "Timesteps to Skip");
						// NewSimFile later overrides this value by checking for the rxr and rz1
						// files.
						this.oneDZoneDisplay = waltonReader.ReadBoolean(clsWaltonReader.ReadTypes.LineNoMax);

						// CONCENTRATION RANGES
						// we need to clear all of them because this file could be overriding some of them to make them empty
						SpeciesIndex = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of contams", string.Empty);

						// clear all ranges in all species
						for (int i = 0; i < project.ContamElements.nCtms; i++)
						{
							// Every species is cleared first, so a species written with zero
							// ranges, or missing from the file, ends up with no ranges rather than
							// defaults.
							ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(i);
							if (contam.ConcenRanges != null)
							{
								contam.ConcenRanges.Clear();
							}
						}

						// read in the species ranges
						for (int j = 0; j < SpeciesIndex; j++)
						{
							string name = waltonReader.ReadString(clsWaltonReader.ReadTypes.LineNoMax);
							Index = -1;
							for (int i = 0; i < project.ContamElements.nCtms; i++)
							{
								// Species are matched by name, and Index stays -1 when no name
								// matches. If names repeat, the last match wins.
								if (name == project.ContamElements.getCtmByIndex(i).Name)
								{
									Index = i;
								}
							}

							Count = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of ranges", string.Empty);
                            for (int i = 1; i <= Count; i++)
							{
								TempRange = new Range();
								// The values are read even for an unknown species so the reader
								// stays in position for the next record.
								float Bottom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "bottom", "concentration range #" + i.ToString());
								RedValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "red value", "concentration range #" + i.ToString());
								GreenValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "green value", "concentration range #" + i.ToString());
								BlueValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "blue value", "concentration range #" + i.ToString());
								// Alpha is forced to opaque, and each color component is cast to
								// byte.
								TempRange.PosColor = System.Windows.Media.Color.FromArgb(255, (byte)RedValue, (byte)GreenValue, (byte)BlueValue);

								// only create the ranges if we found the primary contaminant associated with it
								if (Index >= 0)
								{
									ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(Index);
									TempRange.SpeciesForConversion = contam;
									TempRange.UnitConverterFunction = ConcentrationConverter.UnitConvert;
                                    TempRange.Bottom = Bottom;
                                    contam.ConcenRanges.Add(TempRange);
								}
							}

							// only read in the contaminant units if this is a species that is in the attached sim file.
							if (Index >= 0)
							{
								ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(Index);
								contam.DefaultConcentrationUnits = waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Concentration Units", string.Empty);
							}
							else
							{
								// The units are read and discarded to step past the unknown
								// species' units line.
								waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Concentration Units", string.Empty);
							}
						}

						// Sections follow in this order: pressure, temperature, density, flow.
						// Each is a count, then that many "bottom R G B" records, then a units
						// value.
						Count = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of ranges", string.Empty);

						// PRESSURE RANGES
						this.PressureRanges.Clear();
						for (int i = 1; i <= Count; i++)
						{
							TempRange = new Range();
							TempRange.UnitConverterFunction = PressureConverter.UnitConvert;
							TempRange.Bottom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "bottom", "pressure range #" + i.ToString());
							RedValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "positive red value", "pressure range #" + i.ToString());
							GreenValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "positive green value", "pressure range #" + i.ToString());
							BlueValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "positive blue value", "pressure range #" + i.ToString());
							TempRange.PosColor = System.Windows.Media.Color.FromArgb(255, (byte)RedValue, (byte)GreenValue, (byte)BlueValue);
							this.PressureRanges.Add(TempRange);
						}

						// Pressure Units
						project.PressureUnits = waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Pressure Units", string.Empty);

						Count = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of ranges", string.Empty);

						// TEMPERATURE RANGES
						this.TemperatureRanges.Clear();
						for (int i = 1; i <= Count; i++)
						{
							TempRange = new Range();
							TempRange.UnitConverterFunction = TemperatureConverter.UnitConvert;
							TempRange.Bottom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "bottom", "Temperature range #" + i.ToString());
							RedValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "red value", "Temperature range #" + i.ToString());
							GreenValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "green value", "Temperature range #" + i.ToString());
							BlueValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "blue value", "Temperature range #" + i.ToString());
							TempRange.PosColor = System.Windows.Media.Color.FromArgb(255, (byte)RedValue, (byte)GreenValue, (byte)BlueValue);
							this.TemperatureRanges.Add(TempRange);
						}

						// Temperature Units
						project.TemperatureUnits = waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Temperature Units", string.Empty);

						Count = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of ranges", string.Empty);

						// DENSITY RANGES
						this.DensityRanges.Clear();
						for (int i = 1; i <= Count; i++)
						{
							TempRange = new Range();
							TempRange.UnitConverterFunction = DensityConverter.UnitConvert;
							TempRange.Bottom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "bottom", "Density range #" + i.ToString());
							RedValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "red value", "Density range #" + i.ToString());
							GreenValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "green value", "Density range #" + i.ToString());
							BlueValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "blue value", "Density range #" + i.ToString());
							TempRange.PosColor = System.Windows.Media.Color.FromArgb(255, (byte)RedValue, (byte)GreenValue, (byte)BlueValue);
							this.DensityRanges.Add(TempRange);
						}

						// Density Units
						project.DensityUnits = waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Density Units", string.Empty);

						Count = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "number of ranges", string.Empty);

						// FLOW RANGES
						this.FlowRanges.Clear();
						for (int i = 1; i <= Count; i++)
						{
							TempRange = new Range();
							TempRange.UnitConverterFunction = FlowConverter.UnitConvert;
							TempRange.Bottom = waltonReader.ReadSingle(clsWaltonReader.ReadTypes.LineNoMax, "bottom", "Flow range #" + i.ToString());
							RedValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "red value", "Flow range #" + i.ToString());
							GreenValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "green value", "Flow range #" + i.ToString());
							BlueValue = waltonReader.ReadInteger(clsWaltonReader.ReadTypes.LineNoMax, "blue value", "Flow range #" + i.ToString());
							TempRange.PosColor = System.Windows.Media.Color.FromArgb(255, (byte)RedValue, (byte)GreenValue, (byte)BlueValue);
							this.FlowRanges.Add(TempRange);
						}

						// Flow Units
						project.FlowUnits = waltonReader.ReadShort(clsWaltonReader.ReadTypes.LineNoMax, "Flow Units", string.Empty);
					}
					else
					{
						this.SetupDefaultRanges();
					}
				}
			}
			catch (Exception e)
			{
				// The ranges return to defaults, but display type, flags, zoom, speed and other
				// settings applied before the failure stay in effect.
				MessageBox.Show("Error Reading Project Configuration File.\n" + e.Message, "Input Error", MessageBoxButton.OK, MessageBoxImage.Error);

				// Something went wrong in reading the config file, retrun everything to default ranges
				this.SetupDefaultRanges();
			}
		}

		/// <summary>
		/// Writes Project Configuration File, ie zoom, animation options, etc
		/// </summary>
		public void WriteProjectConfigFile()
		{
			// No aNimate folder on the Model Maker... So, we can't make the Config file
			if (this.simFilePath == null || this.simFilePath.Length == 0)
			{
				// With no sim path there is no path to derive the cfg from, so nothing is written.
				return;
			}

			// Save the Configuration file
			try
			{
				Range TempRange;
				using (StreamWriter fileOut = new System.IO.StreamWriter(this.simFilePath.Substring(0, this.simFilePath.Length - 4) + ".cfg"))
				{
					// This is read back as the record id "ContamRV" followed by version "3.0". Any
					// other version makes ReadProjectConfigFile fall back to default ranges.
					fileOut.WriteLine("ContamRV 3.0");  // version number
					// Enums and booleans are written as integers, with booleans as 0 or 1, to
					// match the integer and boolean reads.
					fileOut.WriteLine(Convert.ToInt32(this.DisplayType) + " !Display type setting");
					fileOut.WriteLine(Convert.ToInt32(this.ShowPathFlows) + " !Show Path Flows");
					fileOut.WriteLine(Convert.ToInt32(this.ShowDuctFlows) + " !Show Duct Flows");
					fileOut.WriteLine(Convert.ToInt32(this.ShowTermFlows) + " !Show Terminal Flows");
					fileOut.WriteLine(this.zoom + " !Zoom ");
					fileOut.WriteLine(Convert.ToInt32(this.AnimationEnabled) + " !Animation Enabled");
					fileOut.WriteLine(this.MinAnimationTime + " !Animation/Play Speed");
					fileOut.WriteLine(this.TimestepsToSkip + " !TimeSteps to skip");
					fileOut.WriteLine(Convert.ToInt32(this.oneDZoneDisplay) + " !1D Zone Display");

					fileOut.WriteLine("!contaminant info");
					int j, i, k, l;
					if (project.ContamElements.nCtms == 0)
					{
						fileOut.WriteLine("0 !number of contams");
					}
					else
					{
						fileOut.WriteLine("{0} !number of contams", project.ContamElements.nCtms);
						for (j = 1; j <= project.ContamElements.nCtms; j++)
						{
							ContamRVSpecies contam = (ContamRVSpecies)project.ContamElements.getCtmByIndex(j - 1);
							fileOut.WriteLine("! Contam Name");
							fileOut.WriteLine(contam.Name);
							// The count precedes the ranges, as the reader expects.
							fileOut.WriteLine(contam.ConcenRanges.Count + " ! # Ranges");
							fileOut.WriteLine("! Bottom Color(RGB)");
							for (i = 0; i < contam.ConcenRanges.Count; i++)
							{
								// Bottom is written in invariant culture, in scientific notation,
								// right-aligned to 10 characters: 1234.5 becomes " 1.23e+003".
								TempRange = contam.ConcenRanges[i];
								// .bottom
								fileOut.WriteLine(string.Format(
									CultureInfo.InvariantCulture,
									"{0,10:0.00e+000} {1} {2} {3}",
									TempRange.Bottom,
									TempRange.PosColor.R,
									TempRange.PosColor.G,
									TempRange.PosColor.B));
							}

							fileOut.WriteLine("! units");
							// The units follow the ranges, and a blank line separates species.
							fileOut.WriteLine(contam.DefaultConcentrationUnits);
							fileOut.WriteLine(" ");
						}
					}

					fileOut.WriteLine("!pressure info");
					fileOut.WriteLine(this.PressureRanges.Count + " ! # Ranges");
					fileOut.WriteLine("! Bottom Positive Color(RGB) Negative Color(RGB)");
					for (i = 0; i < this.PressureRanges.Count; i++)
					{
						TempRange = this.PressureRanges[i];  // .bottom
						fileOut.WriteLine(string.Format(
							CultureInfo.InvariantCulture,
							"{0,10:0.00e+000} {1} {2} {3}",
							TempRange.Bottom,
							TempRange.PosColor.R,
							TempRange.PosColor.G,
							TempRange.PosColor.B));
					}

					fileOut.WriteLine("! units");
					// Units come after the ranges here as well, which is where the reader takes
					// them.
					fileOut.WriteLine(project.PressureUnits);
					fileOut.WriteLine(" ");

					fileOut.WriteLine("!temperature info");
					fileOut.WriteLine(this.TemperatureRanges.Count + " ! # Ranges");
					fileOut.WriteLine("! Bottom Color(RGB)");
					for (j = 0; j < this.TemperatureRanges.Count; j++)
					{
						TempRange = this.TemperatureRanges[j];  // .bottom
						fileOut.WriteLine(string.Format(
							CultureInfo.InvariantCulture,
							"{0,10:0.00e+000} {1} {2} {3}",
							TempRange.Bottom,
							TempRange.PosColor.R,
							TempRange.PosColor.G,
							TempRange.PosColor.B));
					}

					fileOut.WriteLine("! units");
					fileOut.WriteLine(project.TemperatureUnits);
					fileOut.WriteLine(" ");

					fileOut.WriteLine("!density info");
					fileOut.WriteLine(this.DensityRanges.Count + " ! # Ranges");
					fileOut.WriteLine("! Bottom Color(RGB)");
					for (k = 0; k < this.DensityRanges.Count; k++)
					{
						TempRange = this.DensityRanges[k];
						// .bottom
						fileOut.WriteLine(string.Format(
							CultureInfo.InvariantCulture,
							"{0,10:0.00e+000} {1} {2} {3}",
							TempRange.Bottom,
							TempRange.PosColor.R,
							TempRange.PosColor.G,
							TempRange.PosColor.B));
					}

					fileOut.WriteLine("! units");
					fileOut.WriteLine(project.DensityUnits);
					fileOut.WriteLine(" ");

					fileOut.WriteLine("!flow info");
					fileOut.WriteLine(this.FlowRanges.Count + " ! # Ranges");
					fileOut.WriteLine("! Bottom Color(RGB)");
					for (l = 0; l < this.FlowRanges.Count; l++)
					{
						TempRange = this.FlowRanges[l];  // .bottom
						fileOut.WriteLine(string.Format(
							CultureInfo.InvariantCulture,
							"{0,10:0.00e+000} {1} {2} {3}",
							TempRange.Bottom,
							TempRange.PosColor.R,
							TempRange.PosColor.G,
							TempRange.PosColor.B));
					}

					fileOut.WriteLine("! units");
					fileOut.WriteLine(project.FlowUnits);
					fileOut.WriteLine(" ");
				}
			}
			catch
			{
				MessageBox.Show("Error Writing Configuration File.", "Output Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Prepares the controls, etc to be used for menu navigation
		/// </summary>
		public void CreateLevelMenus()
		{
			// The menu is rebuilt from scratch on every call.
			this.LevelMenus.Clear();
			// With no slices there are no level entries and no close-all item. Without a project
			// only "No Levels" is shown.
			if (this.BuildingSliceControls.Count == 0)
			{
				if (project != null)
				{
					MenuItem AddBldgViewMenu = new MenuItem();
					AddBldgViewMenu.Header = "Add _Building Level View";
					AddBldgViewMenu.Click += this.AddBldgView_Click;
					AddBldgViewMenu.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
					AddBldgViewMenu.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
					this.LevelMenus.Add(AddBldgViewMenu);

					MenuItem AddBldgSliceMenu = new MenuItem();
					AddBldgSliceMenu.Header = "_Add Building Cross Section";
					AddBldgSliceMenu.Click += this.AddBldgSlice_Click;
					AddBldgSliceMenu.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
					AddBldgSliceMenu.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
					this.LevelMenus.Add(AddBldgSliceMenu);

					Separator separator = new Separator();
					separator.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
					separator.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
					this.LevelMenus.Add(separator);

					MenuItem OpenAll = new MenuItem();
					OpenAll.Header = "_Open All Levels";
					OpenAll.Click += this.openall_Click;
					OpenAll.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
					OpenAll.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
					this.LevelMenus.Add(OpenAll);
				}
				else
				{
					MenuItem nolevels = new MenuItem();
					nolevels.Header = "No Levels";
					nolevels.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
					nolevels.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
					this.LevelMenus.Add(nolevels);
				}

				return;
			}

			// Exactly six entries come before the level entries: two menu items, a separator,
			// close-all, open-all and another separator. The level handlers subtract 6 to find the
			// slice index, so adding or removing an entry here changes that offset.
			MenuItem AddBldgView = new MenuItem();
			AddBldgView.Header = "Add _Building Level View";
			AddBldgView.Click += this.AddBldgView_Click;
			this.LevelMenus.Add(AddBldgView);

			MenuItem AddBldgSlice = new MenuItem();
			AddBldgSlice.Header = "_Add Building Cross Section";
			AddBldgSlice.Click += this.AddBldgSlice_Click;
			this.LevelMenus.Add(AddBldgSlice);

			Separator temp = new Separator();
			temp.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			temp.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			this.LevelMenus.Add(temp);

			MenuItem closeall = new MenuItem();
			closeall.Header = "_Close All Levels";
			closeall.Click += this.closeall_Click;
			closeall.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			closeall.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			this.LevelMenus.Add(closeall);

			MenuItem openall = new MenuItem();
			openall.Header = "_Open All Levels";
			openall.Click += this.openall_Click;
			openall.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			openall.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			this.LevelMenus.Add(openall);

			temp = new Separator();
			temp.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			temp.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			this.LevelMenus.Add(temp);

			int firstlevel = 0;
			foreach (BuildingSliceControl Slice in this.BuildingSliceControls)
			{
				MenuItem lvlMenu = new MenuItem();
				string text = Slice.SliceName.Text;
				// This inserts the access-key underscore after "[", so "[3] Level 2" becomes "[_3]
				// Level 2". RenameSlices always supplies the "[".
				text = text.Insert(text.IndexOf("[") + 1, "_");

				lvlMenu.Header = text;
				// Only the first entry (slot 0) uses MainWindowCommandClass commands. The others
				// use click handlers that locate their slice by menu position.
				this.AddLevelSubMenus(lvlMenu, firstlevel == 0);
				firstlevel++;
				lvlMenu.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
				lvlMenu.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;

				this.LevelMenus.Add(lvlMenu);
			}
		}

		private void AddBldgSlice_Click(object sender, RoutedEventArgs e)
		{
			this.AddBldgSlice();
		}

		private void AddBldgSlice()
		{
			PickSliceDialog Dialog = new PickSliceDialog();

			// The lists hold 1-based numbers, so SelectedIndex + 1 gives the column or row.
			for (int i = 1; i <= this.MaxCol; i++)
			{
				Dialog.cboColumn.Items.Add(i);
			}

			for (int i = 1; i <= this.MaxRow; i++)
			{
				Dialog.cboRow.Items.Add(i);
			}

			Dialog.cboColumn.SelectedIndex = 0;
			Dialog.cboRow.SelectedIndex = 0;

			bool? Result = Dialog.ShowDialog();
			if (Result == true)
			{
				int slicenumber = 0;
				bool cross;
				BuildingSlice.enuDirection dir;
				if (Dialog.rbXSlice.IsChecked == true)
				{
					// An X slice picks a column. Looking left means West and looking right means
					// East.
					slicenumber = Dialog.cboColumn.SelectedIndex + 1;

					if (Dialog.rbLookDirectionLeft.IsChecked == true)
					{
						dir = BuildingSlice.enuDirection.West;
					}
					else
					{
						dir = BuildingSlice.enuDirection.East;
					}

					cross = true;
				}
				else
				{
					// Otherwise a row is picked. Looking up means North and looking down means
					// South.
					slicenumber = Dialog.cboRow.SelectedIndex + 1;
					if (Dialog.rbLookDirectionUp.IsChecked == true)
					{
						dir = BuildingSlice.enuDirection.North;
					}
					else
					{
						dir = BuildingSlice.enuDirection.South;
					}

					cross = false;
				}

				this.AddBuildingSlice(cross, slicenumber, dir);
			}
		}

		private void AddBldgView_Click(object sender, RoutedEventArgs e)
		{
			this.AddBuildingLevelSlice();
		}

		private void AddLevelSubMenus(MenuItem LevelMenuItem, bool firstLevel)
		{
			MenuItem CloseLevel = new MenuItem();
			CloseLevel.Header = "_Close Level";
			CloseLevel.Click += this.closelevel_Click;
			CloseLevel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			CloseLevel.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			LevelMenuItem.Items.Add(CloseLevel);

			MenuItem LevelUp = new MenuItem();
			LevelUp.Header = "Go To The Level _Above";
			LevelUp.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			LevelUp.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			if (firstLevel)
			{
				LevelUp.Command = MainWindowCommandClass.commLevelUp;
			}
			else
			{
				LevelUp.Click += this.levelup_Click;
			}

			LevelMenuItem.Items.Add(LevelUp);

			MenuItem LevelDown = new MenuItem();
			LevelDown.Header = "Go To The Level _Below";
			LevelDown.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			LevelDown.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			if (firstLevel)
			{
				LevelDown.Command = MainWindowCommandClass.commLevelDown;
			}
			else
			{
				LevelDown.Click += this.leveldown_Click;
			}

			LevelMenuItem.Items.Add(LevelDown);

			MenuItem PickLevel = new MenuItem();
			PickLevel.Header = "_Pick A Level";
			PickLevel.Click += this.picklevel_Click;
			PickLevel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
			PickLevel.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			LevelMenuItem.Items.Add(PickLevel);
		}

		private void picklevel_Click(object sender, RoutedEventArgs e)
		{
			MenuItem PickMenu = (MenuItem)sender;
			MenuItem ParentMenu = (MenuItem)PickMenu.Parent;
			var index = this.LevelMenus.IndexOf(ParentMenu);
			// The parent entry's position minus the six header entries gives the slice index. This
			// holds only while the menu matches the current slice order.
			var Slice = (BuildingSliceControl)this.BuildingSliceControls[index - 6];
			var Lvl = PickLevelWrapper.PickALevel(project.levels);
			Slice.SetLevel(Lvl);
		}

		private void leveldown_Click(object sender, RoutedEventArgs e)
		{
			MenuItem LevelDownMenu = (MenuItem)sender;
			MenuItem ParentMenu = (MenuItem)LevelDownMenu.Parent;
			var index = this.LevelMenus.IndexOf(ParentMenu);
			var Slice = (BuildingSliceControl)this.BuildingSliceControls[index - 6];
			Slice.LevelDown();
		}

		private void levelup_Click(object sender, RoutedEventArgs e)
		{
			MenuItem LevelUpMenu = (MenuItem)sender;
			MenuItem ParentMenu = (MenuItem)LevelUpMenu.Parent;
			var index = this.LevelMenus.IndexOf(ParentMenu);
			var Slice = (BuildingSliceControl)this.BuildingSliceControls[index - 6];
			Slice.LevelUp();
		}

		private void closelevel_Click(object sender, RoutedEventArgs e)
		{
			MenuItem CloseMenu = (MenuItem)sender;
			MenuItem ParentMenu = (MenuItem)CloseMenu.Parent;
			var index = this.LevelMenus.IndexOf(ParentMenu);
			var Slice = (BuildingSliceControl)this.BuildingSliceControls[index - 6];
			Slice.CloseLevel();
		}

		private void openall_Click(object sender, RoutedEventArgs e)
		{
			// This replaces every slice, including cross sections.
			this.BuildingSliceControls.Clear();
			// Levels run from 1 to Count, and each new slice is inserted at 0. The highest level
			// therefore ends in slot 0 as the primary slice. With 3 levels, the label "[1]" shows
			// level 3.
			for (int level = 1; level <= project.levels.Count; level++)
			{
				var bsv = new BuildingSliceControl(this.HudTextPrinter, this.HudFont, this, project.levels);
				ObservableCollection<Range> ConcentrationRanges = null;
				if (cCurrentContam != null)
				{
					ConcentrationRanges = cCurrentContam.ConcenRanges;
				}

				bsv.BuildingSlice.LoadSlice(
					project, 
					level, 
					this.cMaxCol, 
					this.cMaxRow, 
					this.DisplayType, 
					this.zoom, 
					this.showPathFlows, 
					this.showTermFlows, 
					this.showDuctFlows,
					this.oneDZoneDisplay,
					ConcentrationRanges,
					this.AnimController);
				this.BuildingSliceControls.Insert(0, bsv);
				bsv.CloseSlice += this.bsv_CloseSlice;
				bsv.LevelChange += this.SliceControl_LevelChange;
			}
			
			this.UpdateDisplay();
			this.LayoutBuildingSlices();
		}

		private void closeall_Click(object sender, RoutedEventArgs e)
		{
			this.BuildingSliceControls.Clear();
			this.UpdateDisplay();
		}

		/// <summary>
		/// This acts on slot 0 and throws when there are no slices. PrimaryLevelExists tells
		/// callers whether one exists.
		/// </summary>
		public void PrimaryLevelUp()
		{
			((BuildingSliceControl)this.BuildingSliceControls[0]).LevelUp();
		}

		public void PrimaryLevelDown()
		{
			((BuildingSliceControl)this.BuildingSliceControls[0]).LevelDown();
		}

		public void PrimaryLevelClose()
		{
			((BuildingSliceControl)this.BuildingSliceControls[0]).CloseLevel();
		}

		public void PrimaryPickLevel()
		{
			var Lvl = PickLevelWrapper.PickALevel(project.levels);
			((BuildingSliceControl)this.BuildingSliceControls[0]).SetLevel(Lvl);
		}

		#region variables

		// Sketch Settings
		private int SketchPadWidth;
		private int SketchPadHeight;		// how wide/high is the sketch pad in squares

		// Active/Inactive Zoom
		private float zoom2;				// How Small/Big to Draw the Building Slice

		// Active/Inactive Percent label zoom
		private string zoomPercent;			// the percent version of zoom

		/// <summary>
		/// The items are BuildingSliceControl instances, and the methods here cast them without
		/// checking. Index 0 is the primary slice.
		/// </summary>
		public ObservableCollection<OpenGLDrawable> BuildingSliceControls;		// the lists of building slice controls, for when multiple slices are on the screen

		/// <summary>
		/// This field is static, so all instances and the static ContamNumber share it.
		/// </summary>
		public static clsProject project;		// Class containing Prj Information

		public ObservableCollection<Range> PressureRanges;				// list of coloring ranges 
		public ObservableCollection<Range> TemperatureRanges;				// list of coloring ranges 
		public ObservableCollection<Range> DensityRanges;				// list of coloring ranges 
		public ObservableCollection<Range> FlowRanges;				// list of coloring ranges 

		public ContamRVSimReader.MaxPressureInfo MaxPressureInfo;

		public ContamRVSimReader.MaxFlowInfo MaxFlowInfo;
		/// <summary>
		/// Null when the project has no species.
		/// </summary>
		private static ContamRVSpecies cCurrentContam;

		/// <summary>
		/// A value of 0 plays every step. Each play tick advances 1 + this value.
		/// </summary>
		public int TimestepsToSkip;					// how many time steps to skip ahead when animating

		private Stopwatch PlayStopWatch;

		private System.Windows.Point PreviousMousePosition;				// used to detect change in mouse movement

		// HUD
		private TextPrinter HudTextPrinter;
		private Font HudFont;

		// Timer
		private DispatcherTimer PlayTimer;

		public Container2D Legend;					// the legend shown at the top left corner

		private System.Windows.Forms.ToolTip WinFormsTooltipComponent;

		private string rz1FileName;
		private string rxrFileName;
        private static int contamNumber;

		// Zone One flags
		private bool _1DzoneFlag;				// flag indicating 1 zone in project
		private bool _1DZoneDisplay;			// flag indicating display option for 1 zone
		private int cMaxRow;						// Maximum Row used
		private int cMaxCol;						// Maximum Column used
		private bool showPathFlows;
		private bool showTermFlows;
		private bool showDuctFlows;
		private string simFilePath;
		private string cPrjFilepath;
		private bool projectOpen;
		private bool concentrationDisplayButtonIsChecked;
		private bool densityDisplayButtonIsChecked;
		private bool pressureDisplayButtonIsChecked;
		private bool temperatureDisplayButtonIsChecked;
		private Visibility pauseIconVisibility;
		private Visibility playIconVisibility;
		private bool nextTimeStepButtonIsEnabled;
		private bool previousTimeStepButtonIsEnabled;
		private bool pressureDisplayButtonIsEnabled;
		private bool densityDisplayButtonIsEnabled;
		private bool temperatureDisplayButtonIsEnabled;
		private bool concentrationDisplayButtonIsEnabled;
		private Visibility horizontalScrollbarVisibility;
		private Visibility verticalScrollbarVisibility;
		private double verticalScrollbarValue;
		private double horizontalScrollbarValue;
		private double verticalScrollbarMaximum;
		private double horizontalScrollbarMaximum;
		private ObservableCollection<Control> levelMenus;
		private AutoCompleteTextBox.UserControl1 DateBox;
		private AutoCompleteTextBox.UserControl1 TimeBox;
		private int minAnimationTime;
		private BuildingSlice.eDisplayType displayType;
		private PlayingStates playingState = PlayingStates.NotPlaying;

		#endregion

		#region enums

		public enum PlayingStates
		{
			Playing,
			NotPlaying
		}

		#endregion
	}
}

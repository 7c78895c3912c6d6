/*
 * Puts a BuildingSlice view inside a panel with a 20-unit strip across the top, which holds a name
 * label and four small buttons drawn from lines: close, level up, level down and pick a level.
 * Each button click goes to a public method. That method calls BuildingSlice and then raises
 * LevelChange, or raises CloseSlice, so the host can react. When the slice reports a new size, the
 * panel takes the slice's width and its height plus 20, and the buttons are placed again from the
 * right edge.
 */
using OpenGLViewModel;
using ContamBase.nsLevel;
using Contam_Results_Viewer;
using OpenTK.Graphics;
using ShapePrimitives;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using OpenGLViewModel._2D;

namespace Contam_Results_Viewer
{
    /// <summary>
    /// A Container2D whose draw list holds the slice, the title text and the buttons. Hosts listen
    /// to its events to learn when the shown level changes or when the user asks to close it.
    /// </summary>
    public class BuildingSliceControl:Container2D
    {
        #region Delegates
        /// <summary>
        /// Both delegates are raised with the control itself as Sender, not the button that was
        /// clicked.
        /// </summary>
        public delegate void CloseHandler(ShapePrimitives.OpenGLDrawable Sender);
        public delegate void LevelChangeHandler(ShapePrimitives.OpenGLDrawable Sender);
        #endregion //Delegates

        #region Data
        /// <summary>
        /// Each button is a 14x14 Container2D with Line2D strokes as its icon. The buttons sit at
        /// Width-17, -34, -51 and -68, a 17-unit pitch, so there is a 3-unit gap between them.
        /// Example: with Width 200, the close button spans 183 to 197, which leaves 3 units free at
        /// the right edge.
        /// </summary>
        Container2D CloseButton;
        Container2D LevelUpButton;
        Container2D LevelDownButton;
        Container2D GotoLevelButton;

        public Text2D SliceName;

        /// <summary>
        /// Kept only so it can be handed to the level picker dialog; this class never walks the
        /// list itself.
        /// </summary>
        System.Collections.Generic.IEnumerable<ILevel> Levels;

        #endregion //Data

        #region Events
        /// <summary>
        /// Both events are checked for null before they are raised, so having no subscriber is
        /// allowed.
        /// </summary>
        public event CloseHandler CloseSlice; //notifies host that we are closing
        public event LevelChangeHandler LevelChange;
        #endregion //Events

        #region Constructor

        /// <param name="TextPrinter">Needed to draw text. Too much overhead to have each one create its own.</param>
        public BuildingSliceControl(TextPrinter TextPrinter, Font Font, MainWindowViewModel Mwvm, System.Collections.Generic.IEnumerable<ILevel> Levels)
        {

            SetDrawFunction(new DrawFunction(Container2DDrawFunction.Draw));

            this.Levels = Levels;

            // The assignment goes through the BuildingSlice property, which adds the slice to
            // IndividualThingsToDraw. SetTop(20) moves it below the title strip, and that strip
            // height matches the +20 in BuildingSlice_SizeChanged.
            BuildingSlice = new BuildingSlice(Mwvm);
            BuildingSlice.SetTop(20);
            BuildingSlice.SizeChanged += new BuildingSlice.SizeChangedDelegate(BuildingSlice_SizeChanged);

            SetColor(System.Windows.Media.Colors.WhiteSmoke);
            SetOutlineColor(System.Windows.Media.Colors.Gainsboro);

            // The TextPrinter and Font come from the caller and are shared, not created for each
            // control.
            SliceName = new Text2D(TextPrinter, Font);
            SliceName.SetDrawFunction(new OpenGLDrawable.DrawFunction(Text2DDrawFunction.Draw));
            SliceName.Top = 3;
            SliceName.Left = 5;
            SliceName.Text = "SliceName";
            IndividualThingsToDraw.Add(SliceName);


            CloseButton = new Container2D();
            CloseButton.SetDrawFunction(new OpenGLDrawable.DrawFunction(Container2DDrawFunction.Draw));
            CloseButton.SetWidth(14);
            CloseButton.SetHeight(14);
            // Width is the container's width at this point. BuildingSlice_SizeChanged places the
            // button again with the same offset once the slice has a size.
            CloseButton.SetLeft(Width - 17);
            CloseButton.SetTop(3);
            CloseButton.SetColor(System.Windows.Media.Colors.DimGray);
            CloseButton.Tooltip = "Close this level view.";
            IndividualThingsToDraw.Add(CloseButton);
            // Two diagonals, (3,3)-(11,11) and (3,11)-(11,3), form an X inside the 14x14 box. Each
            // line gets the button's tooltip and click handler, so hovering over or clicking the
            // icon acts the same as the box around it.
            var l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = CloseButton.Tooltip;
            l.x1 = 3;
            l.x2 = 11;
            l.y1 = 3;
            l.y2 = 11;
            l.SetColor(Colors.Black);
            l.Clicked+=new OpenGLDrawable.ClickHandler(CloseButton_Clicked);
            CloseButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = CloseButton.Tooltip;
            l.x1 = 3;
            l.x2 = 11;
            l.y1 = 11;
            l.y2 = 3;
            l.SetColor(Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(CloseButton_Clicked);
            CloseButton.IndividualThingsToDraw.Add(l);
            CloseButton.Clicked += new OpenGLDrawable.ClickHandler(CloseButton_Clicked);

            LevelUpButton = new Container2D();
            LevelUpButton.SetDrawFunction(new OpenGLDrawable.DrawFunction(Container2DDrawFunction.Draw));
            LevelUpButton.SetWidth(14);
            LevelUpButton.SetHeight(14);
            LevelUpButton.SetLeft(Width - 34);
            LevelUpButton.SetTop(3);
            LevelUpButton.SetColor(System.Windows.Media.Colors.DimGray);
            LevelUpButton.Tooltip = "Go to the level above.";
            IndividualThingsToDraw.Add(LevelUpButton);
            // A shaft at x=7 from y=3 to y=11, with two short strokes that meet it at (7,3), form
            // an arrow whose head is at the y=3 end.
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelUpButton.Tooltip;
            l.x1 = 7;
            l.x2 = 7;
            l.y1 = 3;
            l.y2 = 11;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelUpButton_Clicked);
            LevelUpButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelUpButton.Tooltip;
            l.x1 = 3;
            l.x2 = 7;
            l.y1 = 7;
            l.y2 = 3;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelUpButton_Clicked);
            LevelUpButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelUpButton.Tooltip;
            l.x1 = 7;
            l.x2 = 11;
            l.y1 = 3;
            l.y2 = 7;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelUpButton_Clicked);
            LevelUpButton.IndividualThingsToDraw.Add(l);
            LevelUpButton.Clicked += new OpenGLDrawable.ClickHandler(LevelUpButton_Clicked);

            LevelDownButton = new Container2D();
            LevelDownButton.SetDrawFunction(new OpenGLDrawable.DrawFunction(Container2DDrawFunction.Draw));
            LevelDownButton.SetWidth(14);
            LevelDownButton.SetHeight(14);
            LevelDownButton.SetLeft(Width - 51);
            LevelDownButton.SetTop(3);
            LevelDownButton.SetColor(System.Windows.Media.Colors.DimGray);
            LevelDownButton.Tooltip = "Go to the level below.";
            IndividualThingsToDraw.Add(LevelDownButton);
            // Same shaft as the level-up icon, but the strokes meet it at (7,11), so the arrow
            // head is at the opposite end.
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelDownButton.Tooltip;
            l.x1 = 7;
            l.x2 = 7;
            l.y1 = 3;
            l.y2 = 11;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelDownButton_Clicked);
            LevelDownButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelDownButton.Tooltip;
            l.x1 = 3;
            l.x2 = 7;
            l.y1 = 7;
            l.y2 = 11;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelDownButton_Clicked);
            LevelDownButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = LevelDownButton.Tooltip;
            l.x1 = 7;
            l.x2 = 11;
            l.y1 = 11;
            l.y2=7;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(LevelDownButton_Clicked);
            LevelDownButton.IndividualThingsToDraw.Add(l);
            LevelDownButton.Clicked += new OpenGLDrawable.ClickHandler(LevelDownButton_Clicked);

            GotoLevelButton = new Container2D();
            GotoLevelButton.SetDrawFunction(new OpenGLDrawable.DrawFunction(Container2DDrawFunction.Draw));
            GotoLevelButton.SetWidth(14);
            GotoLevelButton.SetHeight(14);
            GotoLevelButton.SetLeft(Width - 68);
            GotoLevelButton.SetTop(3);
            GotoLevelButton.SetColor(System.Windows.Media.Colors.DimGray);
            GotoLevelButton.Tooltip = "Pick a level to view.";
            IndividualThingsToDraw.Add(GotoLevelButton);
            // A vertical stroke at x=3 and a horizontal stroke along y=11 meet at (3,11) to form
            // an L-shaped icon.
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = GotoLevelButton.Tooltip;
            l.x1 = 3;
            l.x2 = 3;
            l.y1 = 3;
            l.y2 = 11;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(GotoLevelButton_Clicked);
            GotoLevelButton.IndividualThingsToDraw.Add(l);
            l = new Line2D();
            l.SetDrawFunction(new OpenGLDrawable.DrawFunction(Line2DDrawFunction.Draw));
            l.Tooltip = GotoLevelButton.Tooltip;
            l.x1 = 3;
            l.x2 = 11;
            l.y1 = 11;
            l.y2 = 11;
            l.SetColor(System.Windows.Media.Colors.Black);
            l.Clicked += new OpenGLDrawable.ClickHandler(GotoLevelButton_Clicked);
            GotoLevelButton.IndividualThingsToDraw.Add(l);
            GotoLevelButton.Clicked+=new OpenGLDrawable.ClickHandler(GotoLevelButton_Clicked);
        }
        #endregion //Constructor

        void GotoLevelButton_Clicked(OpenGLDrawable Sender)
        {
            // The picker returns null when the dialog is not confirmed. In that case the level
            // stays as it was and LevelChange is not raised.
            ILevel Level = PickLevelWrapper.PickALevel(Levels);
            if (Level != null)
            {
                BuildingSlice.SetLevel(Level);
                if (LevelChange != null) { LevelChange(this); }
            }
        }

        /// <summary>
        /// Set the level for this control.
        /// </summary>
        /// <param name="Level"></param>
        public void SetLevel(ILevel Level)
        {
            // A null level is ignored without a message, and no event is raised. This gives code
            // outside the class the same path the pick-level button uses.
            if (Level != null)
            {
                BuildingSlice.SetLevel(Level);
                if (LevelChange != null) { LevelChange(this); }
            }
        }
        void LevelDownButton_Clicked(OpenGLDrawable Sender)
        {
            LevelDown();

        }
        /// <summary>
        /// Go to the next lower height level in the slice control
        /// </summary>
        public void LevelDown()
        {
            // LevelChange is raised after every call, without checking whether BuildingSlice
            // actually moved to another level.
            BuildingSlice.LevelDown();
            if (LevelChange != null) { LevelChange(this); }

        }
        void LevelUpButton_Clicked(OpenGLDrawable Sender)
        {
            LevelUp();
        }
        /// <summary>
        /// Go to the next higher height level in the slice control
        /// </summary>
        public void LevelUp()
        {
            // As in LevelDown, the event follows every call, so listeners should read the current
            // level from BuildingSlice rather than assume it changed.
            BuildingSlice.LevelUp();
            if (LevelChange != null) { LevelChange(this); }
        }

        void CloseButton_Clicked(OpenGLDrawable Sender)
        {
            CloseLevel();
        }
        /// <summary>
        /// Tell the host to close this control.
        /// </summary>
        public void CloseLevel()
        {
            // The control does not remove or hide itself. Without a CloseSlice subscriber,
            // clicking close has no effect.
            if (CloseSlice != null) { CloseSlice(this); }
        }
        /// <summary>
        /// Wired only to the slice created in the constructor. Example: a slice of 300x200 makes
        /// the control 300x220, and places close at 283, up at 266, down at 249 and pick at 232.
        /// </summary>
        void BuildingSlice_SizeChanged()
        {
            SetWidth(BuildingSlice.Width);
            SetHeight(BuildingSlice.Height + 20);
            CloseButton.SetLeft(Width - 17);
            LevelUpButton.SetLeft(Width - 34);
            LevelDownButton.SetLeft(Width - 51);
            GotoLevelButton.SetLeft(Width - 68);
        }

        /// <summary>
        /// The BuildingSlice object, which is what this is a control for.
        /// </summary>
        public BuildingSlice BuildingSlice
        {
            get
            {
                return buildingSlice;
            }
            set
            {
                // Swaps the slice in the draw list by removing the old one before adding the new
                // one, so two slices never sit in the list at once. Assigning null only removes
                // the slice. The setter does not subscribe SizeChanged, so a slice assigned here
                // after construction does not resize the control.
                if (buildingSlice != null)
                {
                    IndividualThingsToDraw.Remove(buildingSlice);
                }
                if (value != null)
                {
                    IndividualThingsToDraw.Add(value);
                }
                buildingSlice = value;
            }
        }
        private BuildingSlice buildingSlice;

        /// <summary>
        /// Only the close button stays drawn. The three removed buttons are still held in fields
        /// and are still moved by BuildingSlice_SizeChanged; they are just no longer in the draw
        /// list.
        /// </summary>
        public void HideLevelButtons()
        {
            IndividualThingsToDraw.Remove(this.LevelDownButton);
            IndividualThingsToDraw.Remove(this.LevelUpButton);
            IndividualThingsToDraw.Remove(this.GotoLevelButton);
        }
    }
}

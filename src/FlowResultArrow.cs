/*
 * Draws a square outline of side 2×CellRadius centred on ArrowCenter, with a small black triangle
 * inside that points up, down, left or right. ChangeArrowDirection rebuilds the triangle on every
 * call. Only when the direction actually changes is the new triangle also handed to the
 * AnimationController, with a white-to-black colour pair. A static draw function paints the
 * outline, then any nested lists, then the individual items, so the triangle lands on top of the
 * outline.
 */
using ShapePrimitives;
using System.Windows.Media;
using OpenTK.Graphics.OpenGL;
using OpenTK;

using OpenGLViewModel._2D;
using System.Collections.ObjectModel;

using ContamBase.nsUnits;
using OpenGLViewModel;


namespace Contam_Results_Viewer
{
    public class FlowResultArrow : OutlinedRectangle2D, IDrawableContainer
    {
        private int CellRadius;
        private Vector2 ArrowCenter;


        public enum ArrowDirections { up, down, left, right };
        private ArrowDirections arrowDirection;

        private bool ArrowDirectionChanged;

        /// <summary>
        /// The flag is set before SetArrowPoints, which reads and clears it. Calling with the
        /// current direction still rebuilds the triangle but adds nothing to the animation.
        /// </summary>
        public void ChangeArrowDirection(ArrowDirections ArrowDirection, OpenGLViewModel.AnimationController AnimController)
        {
            if (ArrowDirection != this.arrowDirection)
                ArrowDirectionChanged = true;
            this.arrowDirection = ArrowDirection;
            this.SetArrowPoints(AnimController);
        }

        public FlowResultArrow(int CellRadius, Vector2 ArrowCenter, OpenGLViewModel.AnimationController AnimController)
        {


            this.ArrowCenter = ArrowCenter;
            this.CellRadius = CellRadius;
            this.SetLeft(ArrowCenter.X - CellRadius);
            this.SetTop(ArrowCenter.Y - CellRadius);

            this.SetWidth(CellRadius * 2);
            this.SetHeight(CellRadius * 2);
            // Both collections must exist before ChangeArrowDirection, because SetArrowPoints
            // clears IndividualThingsToDraw.
            this.IndividualThingsToDraw = new ObservableCollection<OpenGLDrawable>();
            this.ListsofThingsToDraw = new ObservableCollection<ObservableCollection<OpenGLDrawable>>();

            // arrowDirection starts at its default, up, so this first call builds the triangle
            // without queueing an animation.
            ChangeArrowDirection(ArrowDirections.up, AnimController);

            this.SetDrawFunction(FlowResultArrowDrawFunction.Draw);

        }

        /// <summary>
        /// Replaces the triangle. Its tip sits at ArrowCenter and its two base corners lie 2 units
        /// away on the opposite side; for up, the base runs from (X-2, Y+2) to (X+2, Y+2).
        /// </summary>
        private void SetArrowPoints(OpenGLViewModel.AnimationController AnimController)
        {

            Polygon2D newpoly = new Polygon2D();


            newpoly.SetDrawFunction(Polygon2DDrawFunction.Draw);
            newpoly.SetColor(Colors.Black);

            // Clearing first leaves only the new triangle in this list; ListsofThingsToDraw is
            // untouched.
            IndividualThingsToDraw.Clear();

            switch (arrowDirection)
            {
                case ArrowDirections.up:
                    newpoly.Points.Add(new Vector2(ArrowCenter.X, ArrowCenter.Y));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X + 2, ArrowCenter.Y + 2));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X - 2, ArrowCenter.Y + 2));
                    break;

                case ArrowDirections.down:
                    newpoly.Points.Add(new Vector2(ArrowCenter.X, ArrowCenter.Y));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X + 2, ArrowCenter.Y - 2));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X - 2, ArrowCenter.Y - 2));


                    break;

                case ArrowDirections.right:
                    newpoly.Points.Add(new Vector2(ArrowCenter.X, ArrowCenter.Y));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X - 2, ArrowCenter.Y - 2));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X - 2, ArrowCenter.Y + 2));

                    break;

                case ArrowDirections.left:
                    newpoly.Points.Add(new Vector2(ArrowCenter.X, ArrowCenter.Y));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X + 2, ArrowCenter.Y - 2));
                    newpoly.Points.Add(new Vector2(ArrowCenter.X + 2, ArrowCenter.Y + 2));

                    break;
            }

            if (ArrowDirectionChanged)
            {
                ArrowDirectionChanged = false; //it's changed, Set Everything
                newpoly.FromColor = Colors.White;
                newpoly.ToColor = Colors.Black;
                AnimController.Items.Add(newpoly);
            }

            this.IndividualThingsToDraw.Add(newpoly);
        }


        private static class FlowResultArrowDrawFunction
        {
            public static void Draw(OpenGLDrawable obj, bool IsColorTesting)
            {
                // The cast requires that this function only be registered on FlowResultArrow
                // instances or subclasses.
                FlowResultArrow parentobj = (FlowResultArrow)obj;
                OutlinedRectangle2DDrawFunction.Draw(parentobj, IsColorTesting);

                foreach (ObservableCollection<OpenGLDrawable> itlist in parentobj.ListsofThingsToDraw)
                {
                    foreach (OpenGLDrawable itemToDraw in itlist)
                    {
                        itemToDraw.Draw(IsColorTesting);
                    }
                }

                foreach (OpenGLDrawable it in parentobj.IndividualThingsToDraw)
                {
                    it.Draw(IsColorTesting);
                }
            }
        }


        #region IDrawableContainer Members

        public ObservableCollection<OpenGLDrawable> IndividualThingsToDraw {get;set;}

        public ObservableCollection<ObservableCollection<OpenGLDrawable>> ListsofThingsToDraw { get; set; }

        #endregion



    }
}

/*
 * Places a draggable impact marker on a root RelativeLayout and measures how far it sits from a
 * center marker, in units rather than pixels. The constructor inflates the marker view.
 * SetLocation adds the view to the layout the first time and moves it. Once SetCenterMarker has
 * been called, SetLocation also returns the straight-line distance built from GetWindage and
 * GetElevation. Both of those compare the centers of the two views and divide by PixelsPerUnit,
 * which the caller has to set first. ReferenceMarker only holds a point, matrix, type, view and
 * placed flag.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using PointF = Android.Graphics.PointF;
using Melvalio.Android;
using Melvalio.Shared.Models;

public class ImpactMarker {
    private Activity _activity;

    //  Drag fields
    public PointF Point { get; set; }
    public View View { get; set; }
    public double UnitsDistance { get; set; }
    public double PixelsPerUnit { get; set; }

    public LinearLayout CenterMarker { get; set; }
    public LinearLayout Row { get; set; }
    public Android.Graphics.Matrix Matrix { get; set; }
    
    public bool IsPlacing { get; set; }
    public bool IsPlaced { get; set; }
    private TextView lblImpactNumber { get; set; }
    public ImageView imgImpact { get; set; }
    public int Number { get; set; }
    public TextView TxtId { get; set; }
    public decimal DistanceFromAim { get; set; }
    
    public ImpactMarker(Activity activity) {
        _activity = activity;
        View = _activity.LayoutInflater.Inflate(Resource.Layout.ad_impactpoint, null);

        lblImpactNumber = View.FindViewById<TextView>(Resource.Id.lblImpactNumber);
        lblImpactNumber.Typeface = ActivityExtensions.AvenirBlack;
        imgImpact = View.FindViewById<ImageView>(Resource.Id.imageView1);

        // The number stays hidden until SetIsPlaced shows it.
        lblImpactNumber.Visibility = Android.Views.ViewStates.Gone;

        // Scales by screen density to keep the marker 15 density-independent pixels square, for
        // example 45 by 45 pixels at density 3.
        View.LayoutParameters = new RelativeLayout.LayoutParams((int)(_activity.Resources.DisplayMetrics.Density * 15), (int)(_activity.Resources.DisplayMetrics.Density * 15));
    }

    public void SetCenterMarker(LinearLayout centerMarker) {
        CenterMarker = centerMarker;
    }

    /// <summary>
    /// Ends the placing phase, then shows the given number and swaps the image to the placed icon.
    /// </summary>
    public void SetIsPlaced(int impactNumber) {
        this.IsPlacing = false;
        this.IsPlaced = true;
        SetNumberLabel(impactNumber);
        lblImpactNumber.Visibility = Android.Views.ViewStates.Visible;
        this.imgImpact.SetImageResource(Resource.Drawable.ic_impact_location);
    }

    public void SetNumberLabel(int impactNumber) {
        this.lblImpactNumber.Text = impactNumber.ToString();
    }

    public (double X, double Y) GetLocation() {
        return (View.GetX(), View.GetY());
    }

    public double SetLocation(float x, float y) {
        Point = new PointF(x, y);

        float dropX = x, dropY = y;
        // A detached view is first added to the rlRoot layout, so the first call both shows and
        // positions the marker.
        if (View.Parent == null) {
            ((ViewGroup)_activity.FindViewById<RelativeLayout>(Resource.Id.rlRoot)).AddView(View);
        }

        // X and Y set the view's top-left corner, while the distances below are measured from its
        // center.
        View.SetX(dropX);
        View.SetY(dropY);
        if (CenterMarker != null) {
            var elevation = GetWindage();
            var windage = GetElevation();
            // Example: 3 units sideways and 4 units vertically give a distance of 5.
            UnitsDistance = Math.Sqrt(elevation * elevation + windage * windage);
            return UnitsDistance;
        }
        // Without a center marker no distance is computed, and UnitsDistance keeps its previous
        // value.
        return 0;
    }

    public double GetWindage() {
        var impactPoint = GetCenterXY(View);
        if(CenterMarker != null) {
            var centerMarker = GetCenterXY(CenterMarker);
            // Positive when the impact center lies right of the center marker; a 30 pixel offset
            // at 10 pixels per unit gives 3.
            var xDistance = (impactPoint.X - centerMarker.X) / PixelsPerUnit;
            return xDistance;
        }
        return 0;
    }

    public double GetElevation() {
        var impactPoint = GetCenterXY(View);
        if (CenterMarker != null) {
            var centerMarker = GetCenterXY(CenterMarker);
            // Screen Y grows downward, so the center marker's Y comes first: an impact 20 pixels
            // above it at 10 pixels per unit gives +2.
            var yDistance = (centerMarker.Y - impactPoint.Y) / PixelsPerUnit;
            return yDistance;
        }
        return 0;
    }

    public void Remove()
    {
        if (View.Parent != null)
        {
            ((ViewGroup)_activity.FindViewById<RelativeLayout>(Resource.Id.rlRoot)).RemoveView(View);
        }
    }

    /// <summary>
    /// Width and Height are integers, so halving them truncates; a 45 pixel wide view adds 22.
    /// </summary>
    private PointF GetCenterXY(View view) {
        return new PointF {
            X = view.GetX() + view.Width / 2,
            Y = view.GetY() + view.Height / 2
        };
    }
}

public class ReferenceMarker
{
    //  Drag fields
    public PointF Point { get; set; }
    public Android.Graphics.Matrix Matrix { get; set; }
    public ImpactLocationPointType Type { get; set; }
    
    // physical parts
    public LinearLayout View { get; set; }

    public bool IsPlaced { get; set; }
}

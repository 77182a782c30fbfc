using System.Drawing;

namespace BRITEZA.RENRILIN.Controls
{
    public delegate void BoundsChanged(RectangleF bounds);
}

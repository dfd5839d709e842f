// Stand-in for Microsoft.VisualBasic.PowerPacks, which no package registry serves: the types that
// the wizard declares or derives from, with no behaviour of their own.
namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape
    {
    }

    public class LineShape : Shape
    {
    }

    public class ShapeContainer
    {
    }
}

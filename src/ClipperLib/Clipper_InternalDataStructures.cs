/*
 * Linked-list records used inside the ClipperLib engine: local minima with their left and right
 * bounds, scanbeam Y values, output points linked both ways, and joins between pairs of output
 * points.
 */
namespace ClipperLib
{
    internal class LocalMinima
    {
        internal int Y;
        internal TEdge LeftBound;
        internal TEdge RightBound;
        internal LocalMinima Next;
    };

    internal class Scanbeam
    {
        internal int Y;
        internal Scanbeam Next;
    };

    internal class OutPt
    {
        internal int Idx;
        internal IntPoint Pt;
        internal OutPt Next;
        internal OutPt Prev;
    };

    internal class Join
    {
        internal OutPt OutPt1;
        internal OutPt OutPt2;
        internal IntPoint OffPt;
    };

}

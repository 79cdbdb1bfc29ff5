using System.Collections.Generic;

namespace ClipperLib {
	using Polygon = List<IntPoint>;
	using Polygons = List<List<IntPoint>>;

	public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
	public enum PolyType { ptSubject, ptClip };
	//By far the most widely used winding rules for polygon filling are EvenOdd & NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
	//Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
	//see http://glprogramming.com/red/chapter11.html
	public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };

	/// <summary>
	/// The trailing underscore keeps this apart from the EndType in ClipperOffset.cs, which shares
	/// the namespace but has different members.
	/// </summary>
	public enum EndType_ { etClosed, etButt, etSquare, etRound };

	internal enum EdgeSide { esLeft = 0, esRight = 1};
	internal enum Direction { dRightToLeft = 0, dLeftToRight = 1 };  

} //ClipperLib namespace

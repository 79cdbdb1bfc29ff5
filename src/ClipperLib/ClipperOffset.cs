/*
 * Declares the end styles for offsetting closed or open paths and the join styles for path
 * corners.
 */
using System;
using System.Collections.Generic;

namespace ClipperLib {
	using cInt = Int64;
	using Path = List<IntPoint>;
	using Paths = List<List<IntPoint>>;

	public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };
	public enum JoinType { jtSquare, jtRound, jtMiter };
} //end namespace

/*
 * Names where a label sits relative to its feature. Each base member uses its own bit, so adding
 * base members builds composite placements, and the sum equals a bitwise OR.
 */
using Geometries.Visualization;
namespace GIS
{
    /// <summary>
    /// Возможные позиции подписи
    /// </summary>
    public enum LabelPosition
    {
        /// <summary>
        /// Center has no bits set, so a bitwise test never detects it and only an equality check
        /// matches it.
        /// </summary>
        Center = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        InSide = 16,
        OutSide = 32,
        AlongLine = 64,
        OneByPoint = 128,
        OneBySegment = 256,
        /// <summary>
        /// Example: TopLeft is 1 + 4 = 5.
        /// </summary>
        TopLeft = Top + Left,
        TopRight = Top + Right,
        BottomLeft = Bottom + Left,
        BottomRight = Bottom + Right,
        AlongLineTop = AlongLine + Top,
        AlongLineBottom = AlongLine + Bottom,
        AlongLineLeft = AlongLine + Left,
        AlongLineRight = AlongLine + Right,
        AlongLineTopLeft = AlongLine + Top + Left,
        AlongLineTopRight = AlongLine + Top + Right,
        AlongLineBottomLeft = AlongLine + Bottom + Left,
        AlongLineBottomRight = AlongLine + Bottom + Right,
        OneBySegmentOutSide = OneBySegment + OutSide,
        OneBySegmentInSide = OneBySegment + InSide,
        OneBySegmentAlongLineOutSide = OneBySegment + OutSide + AlongLine,
        OneBySegmentAlongLineInSide = OneBySegment + InSide + AlongLine,
        OneByPointOutSide=OneByPoint+OutSide,
        OneByPointInSide=OneByPoint+InSide
    }
}

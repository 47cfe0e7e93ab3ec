/*
 * Builds 2D geometry for snapping a drawn point to right-angle positions. GeomPoint holds a
 * coordinate pair. GeomLine extends it with a direction vector (kx, ky), so the inherited point is
 * the line's anchor and the anchor plus the vector is its second point. GeomLine's builders change
 * the receiver in place, replacing its direction, its anchor or both, and its intersection methods
 * solve the two lines' equations and return a new point or null.
 * BuildGeometry.GetRectCoordByDirectionLineAndPoint chains these builders to pick a corner for the
 * cursor relative to a direction segment and the previous segment, and can also compute points
 * that close the figure back to its first segment. Near-zero tests use an absolute threshold of
 * 0.00001 on raw products, not on angles or unit lengths.
 */
using System;

namespace RALTAZO.DataProcessing
{
    /// <summary>
    /// A mutable 2D point; fx and fy are protected so that GeomLine can use them as its anchor.
    /// </summary>
    public class GeomPoint
    {
       protected double fx;
       protected double fy;

       public GeomPoint()
       {
          fx = 0;
          fy = 0;
       }
       public GeomPoint(double _x,double _y)
       {
          fx = _x;
          fy = _y;
       }

       public double X
       {
          get { return fx; }
       }

       public double Y
       {
          get { return fy; }
       }

       /// <summary>
       /// Copies the coordinates of p; p must not be null, since its X and Y are read.
       /// </summary>
       public void SetPoint(GeomPoint p)
       {
          fx = p.X;
          fy = p.Y;
       }
       public void SetPoint(double _x, double _y)
       {
          fx = _x;
          fy = _y;
       }
       //Сравнение координат
       public bool Coincide(GeomPoint point)
       {
           
           // Exact floating-point equality with no tolerance; a null point gives false.
           if ((point != null) &&
              point.fx == fx 
              && point.fy == fy)
              return true;
           return false;
       }

       //Расчет квадрата расстояния до отрезка
       private double getSquareDistance(GeomPoint beg,GeomPoint end)
       {
          // Returns the squared distance from this point to the infinite line through beg and end.
          // The cross product s of (beg - end) and (this - end) is the parallelogram area, and
          // s²/|beg - end|² is its squared height. Example: beg (0,0), end (2,0), this (1,3) gives
          // kx -2, ky 0, dxa -1, dya 3, d 4 and s 6, so the result is 36/4 = 9, a distance of 3.
          double kx = beg.X - end.X;
          double ky = beg.Y - end.Y;
          double dxa = fx - end.X;
          double dya = fy - end.Y;
          double s;//площадь параллелограмма

          double d = kx * kx + ky * ky;
          // When beg and end are closer than the threshold the line is undefined, so the squared
          // distance to end itself is returned instead.
          if (d > 0.00001)
          {
             s = dxa * ky - dya * kx;
             return  s * s / d;
          }
          return dxa*dxa+dya*dya;
       }

    }

    //Координаты линии
     public class GeomLine : GeomPoint
    {
        /// <summary>
        /// Direction vector of the line, not normalized. With the four-coordinate constructor or
        /// SetLine it is the second point minus the first, so the segment runs from (fx, fy) to (fx
        /// + kx, fy + ky).
        /// </summary>
        double kx;
        double ky;        
        public GeomLine()
        {
            SetPoint(0, 0);
            kx = 0;
            ky = 0;
        }

        public GeomLine(double x1,double y1,double x2,double y2)
        {
            SetPoint(x1, y1);
            kx = x2 - x1;
            ky = y2 - y1;
        }
        public bool IsCorrect()
        {
           // A line is usable only when at least one direction component lies outside ±0.00001;
           // the default constructor yields an unusable line until a direction is set.
           return (!(kx <= 0.00001 && kx >= -0.00001 && ky <= 0.00001 && ky >= -0.00001));
        }
        //Построение прямой по двум точкам 
        public bool SetLine(GeomPoint p1, GeomPoint p2)
        {
            // The anchor is set even when the result is false, so a degenerate line still carries
            // p1 as its point.
            fx = p1.X;
            fy = p1.Y;
            kx = p2.X - p1.X;
            ky = p2.Y - p1.Y;
            return IsCorrect();           
        }
        //Расчет угла направления в радианах
        public double GetDirectionRadianAngle()
        {
            // Math.Atan2 returns values in (-π, π]; adding 2π to negatives maps the result into
            // [0, 2π). Example: direction (0, -1) gives -π/2, which is returned as 3π/2.
            double ang = Math.Atan2(ky, kx);
            if (ang < 0) ang += Math.PI * 2;
            return ang;
        }
        //Определение па раллельности прямых
        public bool IsParallel(GeomLine l_napr)
        {
            // d is the 2D cross product of the two direction vectors. It is near zero when they
            // are parallel or either one has zero length, and the threshold applies to the raw
            // product, so the result depends on vector lengths as well as the angle.
            double d = -ky * l_napr.kx + kx * l_napr.ky;
            if (d > -0.00001 && d < 0.00001) return true;
            return false;
        }
        //Определение одинакового направления векторов
        public bool IsSameDirection(GeomLine l_napr)
        {
            double d = -ky * l_napr.kx + kx * l_napr.ky;
            // Besides being parallel, each component pair must not have opposite signs, so (1, 2)
            // and (2, 4) match while (1, 2) and (-1, -2) do not; a zero component matches either
            // sign.
            if (d > -0.00001 && d < 0.00001 && ky * l_napr.ky >= 0 && kx * l_napr.kx >= 0)
                return true;
            return false;
        }
        //Определение перпендикулярности прямых
        public bool IsPerpendicular(GeomLine l_napr)
        {
            // Dot product of the directions; near zero means perpendicular, and a zero-length
            // direction on either side also passes.
            double d = kx * l_napr.kx + ky * l_napr.ky;
            if (d > -0.00001 && d < 0.00001) return true;
            return false;
        }

        //Пересечение прямых
        public GeomPoint IntersectLine(GeomLine l)
        {
            // Each line satisfies x·ky - y·kx = cross(anchor, direction), d is the determinant of
            // the two equations, and Cramer's rule gives the point. Example: anchor (0,0) with
            // direction (1,1), and anchor (0,2) with direction (1,-1), give ady 0, bdy -2, d -2
            // and the point (1,1).
            double d = -ky * l.kx + kx * l.ky;
            if (d < -0.00001 || d > 0.00001)
            {
                double ady = fx * ky - fy * kx;
                double bdy = l.fx * l.ky - l.fy * l.kx;
                double dx = (-ady * l.kx + kx * bdy) / d;
                double dy = (ky * bdy - ady * l.ky) / d;
                return new GeomPoint(dx, dy);
            }
            // Parallel or degenerate lines yield null, so callers must check the result.
            return null;
        }

        // Пересечение прямых в пределах отрезков
        public GeomPoint IntersectInsideSegment(GeomLine l)
        {
            // Quick rejection by bounding boxes: if both ends of this segment lie strictly on one
            // side of both ends of l along x or along y, the segments cannot meet.
            if (fx < l.fx && fx < l.fx + l.kx && fx + kx < l.fx && fx + kx < l.fx + l.kx)
                return null;
            if (fx > l.fx && fx > l.fx + l.kx && fx + kx > l.fx && fx + kx > l.fx + l.kx)
                return null;
            if (fy < l.fy && fy < l.fy + l.ky && fy + ky < l.fy && fy + ky < l.fy + l.ky)
                return null;
            if (fy > l.fy && fy > l.fy + l.ky && fy + ky > l.fy && fy + ky > l.fy + l.ky)
                return null;

            // The infinite lines are intersected first; null here means the lines are parallel,
            // and the checks below decide whether the point lies within both segments.
            GeomPoint p = this.IntersectLine(l);
            if (p != null)
            {
                // Strict inequalities exclude endpoints; an axis on which a segment has zero
                // extent, such as a vertical or horizontal one, is not tested.
                if (kx == 0 || (p.X < fx && p.X > kx + fx) || (p.X > fx && p.X < kx + fx))
                    if (ky == 0 || (p.Y < fy && p.Y > ky + fy) || (p.Y > fy && p.Y < ky + fy))
                        if (l.kx == 0 || (p.X < l.fx && p.X > l.kx + l.fx) || (p.X > l.fx && p.X < l.kx + l.fx))
                            if (l.ky == 0 || (p.Y < l.fy && p.Y > l.ky + l.fy) || (p.Y > l.fy && p.Y < l.ky + l.fy))
                                return p;
            }
            return null;
        }

        // Пересечение прямых в пределах отрезков
        public GeomPoint IntersectSegment(GeomLine l)
        {
            if (fx < l.fx && fx < l.fx + l.kx && fx + kx < l.fx && fx + kx < l.fx + l.kx)
                return null;
            if (fx > l.fx && fx > l.fx + l.kx && fx + kx > l.fx && fx + kx > l.fx + l.kx)
                return null;
            if (fy < l.fy && fy < l.fy + l.ky && fy + ky < l.fy && fy + ky < l.fy + l.ky)
                return null;
            if (fy > l.fy && fy > l.fy + l.ky && fy + ky > l.fy && fy + ky > l.fy + l.ky)
                return null;

            GeomPoint p = IntersectLine(l);
            if (p != null)
            {
                //нельзя выпускать за крайние точки 0.000001
                double ofs = 0.000001;
                // Unlike IntersectInsideSegment, the bounds are inclusive and widened by ofs on
                // each axis, so segments that meet at an endpoint, or come within 0.000001 of one,
                // still return the point. Each axis test accepts either orientation of the
                // segment.
                if (((p.X <= fx + ofs) && (p.X >= kx + fx - ofs)) ||
                    ((p.X >= fx - ofs) && (p.X <= kx + fx + ofs)))
                    if (((p.Y <= fy + ofs) && (p.Y >= ky + fy - ofs)) ||
                        ((p.Y >= fy - ofs) && (p.Y <= ky + fy + ofs)))
                        if (((p.X <= l.fx + ofs) && (p.X >= l.kx + l.fx - ofs)) ||
                            ((p.X >= l.fx - ofs) && (p.X <= l.kx + l.fx + ofs)))
                            if (((p.Y <= l.fy + ofs) && (p.Y >= l.ky + l.fy - ofs)) ||
                                ((p.Y >= l.fy - ofs) && (p.Y <= l.ky + l.fy + ofs)))
                                return p;
            }
            return null;
        }        
     
        //Построение перпендикуляра к линии

        //Построение перпендикулярна линии из точки p
        public void Perpendicular()
        {
            // Rotates the direction 90° counter-clockwise, from (kx, ky) to (-ky, kx), and keeps
            // the anchor; for example (1, 0) becomes (0, 1).
            double d = kx;kx = -ky;ky = d;
        }
        public void Perpendicular(GeomPoint p)
        {
            // The result is this line's rotated direction, passing through p.
            Perpendicular(); SetPoint(p);
        }
        public void Perpendicular(GeomLine l)
        {
            // Takes l's direction rotated by 90° and leaves this line's anchor unchanged.
            kx = -l.ky; ky = l.kx;
        }

        //Построение перпендикулярна линии l из точки l1.fx, l1.fy
        public void PerpendicularLine(GeomLine l)
        {
            // SetPoint(l) reads l's anchor, so the result passes through l's starting point,
            // perpendicular to l.
            Perpendicular(l); SetPoint(l);
        }

        public void PerpendicularLine(GeomLine l, GeomPoint p)
        {
            Perpendicular(l); SetPoint(p);
        }
        
        //Построение параллельной линии

        //Построение параллельной линии к this из точки p
        public void Parallel(GeomPoint p)
        {
            // Only the anchor moves; the direction is kept, so the line stays parallel to its
            // former position.
            SetPoint(p);
        }

        //Задание направления, параллельного линии l
        public void ParallelLine(GeomLine l)
        {
            // Copies l's direction only; the anchor must be set separately, as ParallelLine(l, p)
            // does.
            kx = l.kx; ky = l.ky;
        }

        //Построение параллельной линии l из точки p
        public void ParallelLine(GeomLine l, GeomPoint p)
        {
            ParallelLine(l); SetPoint(p);
        }
       
        //Построение параллельных линий
        public bool SetPoint1OnLine(GeomPoint p1, GeomPoint p2, double h)
        {
            // Writes into the caller's p1 and p2 the points at distance h from the anchor, forward
            // and backward along the unit direction. Example: anchor (0,0), direction (3,4) and h
            // 10 give unit (0.6, 0.8), p1 (6, 8) and p2 (-6, -8). A near-zero direction returns
            // false and leaves both points untouched.
            double d = Math.Sqrt(kx * kx + ky * ky);
            if (d < 0.00001) return false;
            double dx = h * kx / d;
            double dy = h * ky / d;
            p1.SetPoint(fx + dx, fy + dy);
            p2.SetPoint(fx - dx, fy - dy);
            return true;
        }

        public bool SetParallelLines(GeomLine l1, GeomLine l2, double h)
        {
            // Builds dl through this line's anchor, perpendicular to it, and takes the points at
            // distance h on either side along dl. l1 and l2 are then set parallel to this line
            // through those points, giving two lines offset by h on opposite sides. Returns false,
            // with l1 and l2 untouched, when this line has near-zero length.
            GeomPoint p1 = new GeomPoint();
            GeomPoint p2 = new GeomPoint();
            GeomLine dl = new GeomLine();
            dl.PerpendicularLine(this);
            if (dl.SetPoint1OnLine(p1, p2, h))
            {
                l1.ParallelLine(this, p1);
                l2.ParallelLine(this, p2);
                return true;
            }
            return false;
        }
        
        //Построение точки на прямой на заданном расстоянии от точки
        public bool SetPoint2OnLine(GeomPoint p1, GeomPoint p2, double h)
        {
            // Like SetPoint1OnLine, but measured from the far end (fx + kx, fy + ky): p1 lies h
            // beyond that end and p2 lies h back from it. Example: anchor (0,0), direction (3,4)
            // and h 10 give dx 6, dy 8, p1 (9, 12) and p2 (-3, -4).
            double d = Math.Sqrt(kx * kx + ky * ky);
            if (d < 0.00001) return false;
            double dx = h * kx / d;
            double dy = h * ky / d;
            p1.SetPoint(fx + (dx + kx), fy + (dy + ky));
            p2.SetPoint(fx - (dx - kx), fy - (dy - ky));
            return true;
        }
    }

    /// <summary>
    ///  Методы для построения геометрии
    /// </summary>
    public class BuildGeometry
    {
        /// <summary>
        ///  Построение прямоугольного захвата
        /// </summary>
        public static bool GetRectCoordByDirectionLineAndPoint(double X1_dir, double Y1_dir, double X2_dir, double Y2_dir, double X1_last, double Y1_last, double X2_last, double Y2_last, double X_cur, double Y_cur, ref double X_rect, ref double Y_rect,
            bool bIsClose, double X1_beg, double Y1_beg, double X2_beg, double Y2_beg, ref double X1_close, ref double Y1_close, ref double X2_close, ref double Y2_close,
            ref bool bIsFirstPointForClose, ref bool bIsSecondPointForClose, double dTolerance)
        {
            // Wraps the raw coordinates: the direction segment, the previous segment ending at
            // last_line_1, and the cursor point base_point.
            var base_line = new GeomPoint(X1_dir, Y1_dir);
            var base_line_1 = new GeomPoint(X2_dir, Y2_dir);
            var last_line = new GeomPoint(X1_last, Y1_last);
            var last_line_1 = new GeomPoint(X2_last, Y2_last);
            var base_point = new GeomPoint(X_cur, Y_cur);

            GeomLine dl = new GeomLine(), l1 = new GeomLine(),
               l3 = new GeomLine(), l4 = new GeomLine(), l5 = new GeomLine(), l7 = new GeomLine();
            
            // A degenerate direction segment ends the method with false and writes no outputs.
            if (dl.SetLine(base_line, base_line_1))
            {
                //Если есть предыдущий отрезок
                if (l1.SetLine(last_line, last_line_1) || X1_last == X2_last && Y1_last == Y2_last )
                {

                    // The previous segment is accepted when it is usable or when its ends are
                    // exactly equal; one that is merely very short, without equal ends, leads to
                    // false. Both flags are forced false for a zero-length previous segment,
                    // because its zero direction would otherwise pass both tests.
                    bool isParallel = l1.IsParallel(dl) && (X1_last != X2_last || Y1_last != Y2_last);
                    bool isPerp = l1.IsPerpendicular(dl) && (X1_last != X2_last || Y1_last != Y2_last);
                    //строим перпендикуляр к текущей и параллельный и проходящий через предыдущую точку
                    l3.PerpendicularLine(dl, last_line_1);

                    //Строим параллельный к текущей l4 и проходящий через предыдущую точку
                    l4.ParallelLine(dl, last_line_1);

                    //Строим перпендикуляр к l4, проходящий через текущую точку
                    l7.PerpendicularLine(l4, base_point);

                    //Строим перпендикуляр к l3, проходящий через текущую точку
                    l5.PerpendicularLine(l3, base_point);

                    //Пересечение линий 
                    var p1Inters = l7.IntersectLine(l4);
                    // There are two candidate corners. p1Inters is the foot of the cursor on the
                    // line through the previous end point along dl, and p2Inters is its foot on
                    // the line through that end point perpendicular to dl. Example: with dl along
                    // x, previous end (0,0) and cursor (3,4), p1Inters is (3,0) and p2Inters is
                    // (0,4).
                    var p2Inters = l5.IntersectLine(l3);


                    // Both intersections can fail only when the directions' cross product falls
                    // inside the 0.00001 band, which a very short dl can cause; the method then
                    // returns false.
                    if (p1Inters != null && p2Inters != null)
                    {
                        // s1 and s2 are the squared distances from the cursor to p1Inters and
                        // p2Inters.
                        var s1 = (base_point.X - p1Inters.X) * (base_point.X - p1Inters.X) +
                            (base_point.Y - p1Inters.Y) * (base_point.Y - p1Inters.Y);
                        var s2 = (base_point.X - p2Inters.X) * (base_point.X - p2Inters.X) +
                            (base_point.Y - p2Inters.Y) * (base_point.Y - p2Inters.Y);
                        
                        //Если не параллельны и не перпендикулярны
                        if (!isParallel && !isPerp)
                        {   //выбираем ту точку которая полальше                         
                            // The candidate closer to the cursor wins; in the example above, s1 16
                            // and s2 9 pick (0, 4). Ties go to p1Inters.
                            if (s2 < s1)
                            {
                                X_rect = p2Inters.X;
                                Y_rect = p2Inters.Y;
                            }
                            else
                            {
                                X_rect = p1Inters.X;
                                Y_rect = p1Inters.Y;
                            }
                        }
                        else
                        {
                            // When the previous segment is parallel or perpendicular to dl, one
                            // candidate lies on that segment's own line. The nearer candidate is
                            // taken at once only when it is the other one.
                            if (s2 < s1 && isParallel)
                            {
                                X_rect = p2Inters.X;
                                Y_rect = p2Inters.Y;
                            }
                            else if (s2 > s1 && isPerp)
                            {
                                X_rect = p1Inters.X;
                                Y_rect = p1Inters.Y;
                            }
                            else
                            {
                                // Otherwise the candidate on the previous segment's line is
                                // examined. s3 and s4 are its squared distances to the previous
                                // segment's start and end, and isInsideSeg tests whether it falls
                                // within that segment's bounding box, ends included.
                                double s3, s4;
                                bool isInsideSeg;
                                //точку не ближе чем предыдущая точка
                                if (isParallel)
                                {
                                    s3 = (last_line.X - p1Inters.X) * (last_line.X - p1Inters.X) +
                                        (last_line.Y - p1Inters.Y) * (last_line.Y - p1Inters.Y);
                                    s4 = (last_line_1.X - p1Inters.X) * (last_line_1.X - p1Inters.X) +
                                        (last_line_1.Y - p1Inters.Y) * (last_line_1.Y - p1Inters.Y);
                                    isInsideSeg = (((p1Inters.X <= last_line.X && p1Inters.X >= last_line_1.X) ||
                                                    (p1Inters.X >= last_line.X && p1Inters.X <= last_line_1.X))
                                                    &&
                                                        ((p1Inters.Y <= last_line.Y && p1Inters.Y >= last_line_1.Y) ||
                                                         (p1Inters.Y >= last_line.Y && p1Inters.Y <= last_line_1.Y)));
                                }
                                else
                                {
                                    s3 = (last_line.X - p2Inters.X) * (last_line.X - p2Inters.X) +
                                        (last_line.Y - p2Inters.Y) * (last_line.Y - p2Inters.Y);
                                    s4 = (last_line_1.X - p2Inters.X) * (last_line_1.X - p2Inters.X) +
                                        (last_line_1.Y - p2Inters.Y) * (last_line_1.Y - p2Inters.Y);
                                    isInsideSeg = (((p2Inters.X <= last_line.X && p2Inters.X >= last_line_1.X) || (p2Inters.X >= last_line.X && p2Inters.X <= last_line_1.X)) &&
                                                        ((p2Inters.Y <= last_line.Y && p2Inters.Y >= last_line_1.Y) || (p2Inters.Y >= last_line.Y && p2Inters.Y <= last_line_1.Y)));
                                }
                                // In the parallel case, p1Inters is kept only when it lies past
                                // the previous end point, nearer the end than the start and
                                // outside the segment. In the perpendicular case, p1Inters is
                                // taken when p2Inters would fall back toward or onto the previous
                                // segment. Any other outcome takes p2Inters.
                                if (((s3 > s4) && !isInsideSeg && isParallel)
                                    || (((s3 <= s4) || isInsideSeg) && isPerp))
                                {
                                    X_rect = p1Inters.X;
                                    Y_rect = p1Inters.Y;
                                }
                                else
                                {
                                    X_rect = p2Inters.X;
                                    Y_rect = p2Inters.Y;
                                }
                            }
                        }

                        //если в точку поймана - возврат самой точки
                        if (dTolerance > 0 && X_rect <= last_line_1.X + dTolerance && X_rect >= last_line_1.X - dTolerance
                            && Y_rect <= last_line_1.Y + dTolerance && Y_rect >= last_line_1.Y - dTolerance)
                        {
                            // When the corner lies within dTolerance of the previous end point on
                            // both axes, it snaps exactly onto that point; a dTolerance of zero or
                            // less disables snapping here and in the closing step.
                            X_rect = last_line_1.X;
                            Y_rect = last_line_1.Y;
                        }

                        // Если замыкаем - определяем координаты линии по которым нужно остановиться
                        if (bIsClose)
                        {
                            // Both flags start false, so callers see true only for close points
                            // actually produced.
                            bIsFirstPointForClose = false;
                            bIsSecondPointForClose = false;
                            GeomPoint pBegClose = new GeomPoint(X1_beg, Y1_beg);
                            GeomPoint pBegClose1 = new GeomPoint(X2_beg, Y2_beg);

                            GeomPoint pIsectClose, pBegClose3;
                            GeomPoint pBcRect = new GeomPoint(X_rect, Y_rect);

                            GeomLine lBC1 = new GeomLine();
                            GeomLine lBC2 = new GeomLine();
                            GeomLine lBC3 = new GeomLine();
                            GeomLine lBC4 = new GeomLine();

                            lBC1.SetLine(pBegClose, pBegClose1);
                            // lBC3 runs from the previous end point to the chosen corner. When the
                            // corner has snapped onto that end it is degenerate, and the previous
                            // segment's start is used instead.
                            lBC3.SetLine(last_line_1, pBcRect);
                            
                            //если предыдущая точка икпадает в точку
                            if (!lBC3.IsCorrect())
                                lBC3.SetLine(last_line, pBcRect);

                            //если наш отрезок not null 
                            if (lBC1.IsCorrect() && lBC3.IsCorrect())
                            {
                                // lBC2 passes through the start of the first segment. It is
                                // perpendicular to that segment when the segment is parallel or
                                // perpendicular to dl, and perpendicular to dl otherwise.
                                if (lBC1.IsParallel(dl) || lBC1.IsPerpendicular(dl))
                                    lBC2.PerpendicularLine(lBC1, pBegClose);
                                else
                                    lBC2.PerpendicularLine(dl, pBegClose);

                                // lBC4 is perpendicular to lBC3 and passes through the corner.
                                lBC4.PerpendicularLine(lBC3, pBcRect);

                                // Three cases follow; when lBC2 and lBC4 are perpendicular, their
                                // intersection is the single closing point.
                                if (lBC2.IsPerpendicular(lBC4))
                                {
                                    pIsectClose = lBC2.IntersectLine(lBC4);
                                    if (pIsectClose != null)
                                    {
                                        bIsFirstPointForClose = true;
                                        X1_close = pIsectClose.X;
                                        Y1_close = pIsectClose.Y;
                                    }
                                }
                                else if (lBC2.IsParallel(lBC4))
                                {
                                    // When they are parallel, lBC2 meets lBC3; a corner within
                                    // dTolerance of that meeting point snaps onto it, and no close
                                    // point is reported.
                                    pIsectClose = lBC2.IntersectLine(lBC3);
                                    if (dTolerance > 0 && X_rect <= pIsectClose.X + dTolerance && X_rect >= pIsectClose.X - dTolerance
                                        && Y_rect <= pIsectClose.Y + dTolerance && Y_rect >= pIsectClose.Y - dTolerance)
                                    {
                                        X_rect = pIsectClose.X;
                                        Y_rect = pIsectClose.Y;
                                    }
                                    else
                                    {
                                        var l6 = new GeomLine();
                                        // Otherwise l6, through the cursor and perpendicular to
                                        // lBC4, gives two closing points: its meeting with lBC4
                                        // and its meeting with lBC2.
                                        l6.PerpendicularLine(lBC4, base_point);
                                        pIsectClose = l6.IntersectLine(lBC4);
                                        pBegClose3 = l6.IntersectLine(lBC2);
                                        if (pIsectClose == null || pBegClose3 == null)
                                            return true;
                                        bIsFirstPointForClose = true;
                                        X1_close = pIsectClose.X;
                                        Y1_close = pIsectClose.Y;
                                        if (dTolerance > 0 && X1_close <= X_rect + dTolerance && X1_close >= X_rect - dTolerance
                                            && Y1_close <= Y_rect + dTolerance && Y1_close >= Y_rect - dTolerance)
                                        {
                                            // When the first closing point nearly coincides with
                                            // the corner, l6 is rebuilt through the corner, and
                                            // its meeting with lBC2 becomes the only closing
                                            // point.
                                            base_point.SetPoint(X_rect, Y_rect);
                                            l6.PerpendicularLine(lBC4, base_point);
                                            pBegClose3 = l6.IntersectLine(lBC2);
                                            X1_close = pBegClose3.X;
                                            Y1_close = pBegClose3.Y;
                                        }
                                        else
                                        {
                                            // Otherwise both closing points are reported.
                                            bIsSecondPointForClose = true;
                                            X2_close = pBegClose3.X;
                                            Y2_close = pBegClose3.Y;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the remaining case, lBC4 is rebuilt perpendicular to lBC2
                                    // through the corner, so the closing point is the corner's
                                    // foot on lBC2. If the corner lies within dTolerance of that
                                    // point, the corner snaps there and the first flag is cleared
                                    // again.
                                    lBC4.PerpendicularLine(lBC2, pBcRect);
                                    pIsectClose = lBC2.IntersectLine(lBC4);
                                    if (pIsectClose != null)
                                    {
                                        bIsFirstPointForClose = true;
                                        X1_close = pIsectClose.X;
                                        Y1_close = pIsectClose.Y;
                                        if (dTolerance > 0 && X_rect <= pIsectClose.X + dTolerance && X_rect >= pIsectClose.X - dTolerance
                                            && Y_rect <= pIsectClose.Y + dTolerance && Y_rect >= pIsectClose.Y - dTolerance)
                                        {
                                            X_rect = pIsectClose.X;
                                            Y_rect = pIsectClose.Y;
                                            bIsFirstPointForClose = false;
                                        }
                                    }
                                }
                            }
                        }
                        // Returns true whenever both candidates existed, whatever the closing step
                        // produced.
                        return true;
                    }
                }
            }
            // Returns false when the direction or previous segment could not be used, or when no
            // candidate could be computed; X_rect and Y_rect then keep their incoming values.
            return false;

        }
    }
}

/*
 * Runs polygon set operations (intersection, subtraction, union, an intersection test and
 * normalization) on shape polygons through a native library that has a 32-bit and a 64-bit build.
 * VectorOperation.DoOperation tries the 32-bit wrapper first and, when that call throws, replays
 * the request on the 64-bit wrapper. Each wrapper copies the input part offsets and flattened X,Y
 * coordinates into unmanaged blocks and calls the native function. The native function returns
 * result counts and pointers through ref arguments. The wrapper then copies the result into a new
 * ShpPolygon, calls releaseMemory and frees its own blocks. Inputs and outputs are instance
 * fields, so concurrent calls on one wrapper instance would share them.
 */
using System;
using System.Runtime.InteropServices;
using Shape;

namespace VectorOperation
{
    /// <summary>
    /// Тип операции
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Пересечение
        /// </summary>
        Intersection = 0,

        /// <summary>
        /// Вычитание
        /// </summary>
        Subtraction = 1,

        /// <summary>
        /// Объединение
        /// </summary>
        Combine = 2,

        /// <summary>
        /// Проверка пересечения
        /// </summary>
        CheckIntersection = 3,

        /// <summary>
        /// Нормализация
        /// </summary>
        Normalize = 4
    }

    /// <summary>
    /// Методы объединения
    /// </summary>
    public class VectorOperation
    {
        /// <summary>
        /// At most one of these is in use; in a 64-bit process the 32-bit one is dropped after an
        /// exception so later calls go to the 64-bit one.
        /// </summary>
        private VectorOperation_32 objVectorOperation_32 = null;
        private VectorOperation_64 objVectorOperation_64 = null;

        /// <summary>
        /// Вызов объединения
        /// </summary>
        /// <param name="type">Тип объединения</param>
        /// <param name="shpObject1">Первый объект</param>
        /// <param name="shpObject2">Второй объект</param>
        /// <param name="shpObject">Объединенный объект</param>
        /// <returns>Флаг успеха</returns>
        public bool DoOperation(OperationType type, ShpObject shpObject1, ShpObject shpObject2, out ShpObject shpObject)
        {
            shpObject = null;

            try
            {
                // Neither wrapper exists only on the very first call, so the 32-bit one is tried
                // first. Creating it loads nothing: P/Invoke binds Polygon2D.dll at the first
                // extern call inside its DoOperation, and a missing or wrong-bitness DLL throws
                // there.
                if (objVectorOperation_32 == null && objVectorOperation_64 == null)
                {
                    objVectorOperation_32 = new VectorOperation_32();
                }
                // While the 32-bit wrapper is set it takes priority; the 64-bit branch below is
                // reached inside the try only after the catch has cleared the 32-bit wrapper in a
                // 64-bit process.
                if (objVectorOperation_32 != null)
                {
                    return objVectorOperation_32.DoOperation(type, shpObject1, shpObject2, out shpObject);
                }
                if (objVectorOperation_64 != null)
                {
                    return objVectorOperation_64.DoOperation(type, shpObject1, shpObject2, out shpObject);
                }
            }
            catch (System.Exception)
            {
                // Any exception from the calls above lands here, for example a
                // DllNotFoundException or BadImageFormatException raised when the 32-bit library
                // cannot be loaded into the process.
                try
                {
                    // In a 64-bit process, once the 32-bit wrapper fails it is never recreated, so
                    // every later call uses only the 64-bit library.
                    if (IntPtr.Size == 8)
                    {
                        objVectorOperation_32 = null;
                    }

                    // In a 32-bit process the 32-bit wrapper is kept, so each later call tries it
                    // again before coming here; the 64-bit wrapper, once made, is reused rather
                    // than recreated.
                    if (objVectorOperation_64 == null)
                    {
                        objVectorOperation_64 = new VectorOperation_64();
                    }
                    if (objVectorOperation_64 != null)
                    {
                        // The same operation and inputs are replayed on the 64-bit library; if
                        // this also throws, the empty catch below swallows it and execution falls
                        // through to return false.
                        return objVectorOperation_64.DoOperation(type, shpObject1, shpObject2, out shpObject);
                    }
                }
                catch (System.Exception)
                {
                }
            }




            // Reached only when an exception escaped both the 32-bit and the 64-bit attempt, since
            // every other path returns from inside the try or the catch.
            return false;
        }
    }

    /// <summary>
    /// Методы объединения (32bit)
    /// </summary>
    public class VectorOperation_32
    {
        /// <summary>
        /// Each binary entry point receives both polygons as a part count, a pointer to int
        /// part-start offsets, a point count and a pointer to interleaved X,Y doubles. It hands
        /// back the result in the same four-value form through the ref arguments. The int return
        /// value is never read; success is judged from the returned part count.
        /// </summary>
        [DllImport("Polygon2D.dll")]
        private extern static int intersectPolygons(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1, 
                                                    int numParts2, IntPtr parts2, int numPoints2, IntPtr points2, 
                                                    ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        [DllImport("Polygon2D.dll")]
        private extern static int subtractPolygon(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1, 
                                                  int numParts2, IntPtr parts2, int numPoints2, IntPtr points2, 
                                                  ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        [DllImport("Polygon2D.dll")]
        private extern static int joinPolygons(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1, 
                                               int numParts2, IntPtr parts2, int numPoints2, IntPtr points2, 
                                               ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        /// <summary>
        /// Single-input variant, used only for OperationType.Normalize; it reads just the first
        /// polygon's fields.
        /// </summary>
        [DllImport("Polygon2D.dll")]
        private extern static int standardizePolygon(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1, 
                                                     ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        /// <summary>
        /// Called once at the end of every DoOperation run that got past parameter preparation,
        /// after MakeResult has copied the returned arrays into managed memory.
        /// </summary>
        [DllImport("Polygon2D.dll")]
        private extern static int releaseMemory();

        /// <summary>
        /// Unmanaged copy of the first input, filled by PrepareParameters and freed and zeroed at
        /// the end of DoOperation; the counts keep their last values.
        /// </summary>
        private int numParts1 = 0;
        private IntPtr parts1 = IntPtr.Zero;
        private int numPoints1 = 0;
        private IntPtr points1 = IntPtr.Zero;
        /// <summary>
        /// Second input, not filled for Normalize; the end-of-call reset leaves these pointers
        /// IntPtr.Zero, and FreeHGlobal on IntPtr.Zero does nothing.
        /// </summary>
        private int numParts2 = 0;
        private IntPtr parts2 = IntPtr.Zero;
        private int numPoints2 = 0;
        private IntPtr points2 = IntPtr.Zero;

        /// <summary>
        /// Result written by the native call through ref arguments and read by MakeResult; these
        /// pointers are never passed to FreeHGlobal, because this class did not allocate them.
        /// </summary>
        private IntPtr parts = IntPtr.Zero;
        private IntPtr points = IntPtr.Zero;
        private int numParts = 0;
        private int numPoints = 0;

        /// <summary>
        /// Rejects null and any type other than Polygon by returning false before allocating
        /// anything, so PolyLine and Point inputs make the whole operation fail. On success the
        /// caller owns two AllocHGlobal blocks, the part offsets and the coordinates, and must free
        /// both with FreeHGlobal.
        /// </summary>
        private bool PrepareParameters(ShpObject shpObject, ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points)
        {
            if (shpObject == null)
            {
                return false;
            }
            if (shpObject.ShpType != ShapeTypes.Polygon)
            {
                return false;
            }
            var polygon = shpObject as ShpPolygon;
            numParts = polygon.NumParts;
            // Parts[0] is read only for its element size, which is 4 bytes for an int, so a
            // polygon with 3 parts gets a 12-byte block; this also means the polygon must have at
            // least one part.
            int temp = Marshal.SizeOf(polygon.Parts[0]) * polygon.NumParts;
            parts = Marshal.AllocHGlobal(temp);
            Marshal.Copy(polygon.Parts, 0, parts, polygon.NumParts);

            numPoints = polygon.NumPoints;
            // Coordinates are flattened to X0,Y0,X1,Y1 and so on; a 5-point ring becomes 10
            // doubles, and at 8 bytes each the block allocated below is 80 bytes.
            double[] temp1 = new double[numPoints * 2];
            for (int i = 0; i < numPoints; i++)
            {
                temp1[2 * i] = polygon.Points[i].X;
                temp1[2 * i + 1] = polygon.Points[i].Y;
            }
            temp = Marshal.SizeOf(temp1[0]) * temp1.Length;
            points = Marshal.AllocHGlobal(temp);
            Marshal.Copy(temp1, 0, points, temp1.Length);

            return true;
        }

        /// <summary>
        /// If the second polygon is rejected, the first one's blocks are freed here, because
        /// DoOperation returns at once and never reaches its own cleanup.
        /// </summary>
        private bool PrepareParameters(ShpObject shpObject1, ShpObject shpObject2)
        {
            if (!PrepareParameters(shpObject1, ref numParts1, ref parts1, ref numPoints1, ref points1))
            {
                return false;
            }

            if (!PrepareParameters(shpObject2, ref numParts2, ref parts2, ref numPoints2, ref points2))
            {
                Marshal.FreeHGlobal(parts1);
                Marshal.FreeHGlobal(points1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds a ShpPolygon from the native output by pairing numPoints*2 doubles back into
        /// ShpPoint values and copying numParts ints as part offsets. For numParts 2 and numPoints
        /// 10, it copies 20 doubles and 2 ints. Returns null when either count is zero or negative.
        /// </summary>
        private ShpObject MakeResult()
        {
            if (numParts <= 0 || numPoints <= 0)
            {
                return null;
            }

            double[] tempPoints = new double[numPoints * 2];
            Marshal.Copy(points, tempPoints, 0, tempPoints.Length);
            ShpPoint[] pointList = new ShpPoint[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                pointList[i] = new ShpPoint(tempPoints[2 * i], tempPoints[2 * i + 1]);
            }

            int[] tempParts = new int[numParts];
            Marshal.Copy(parts, tempParts, 0, tempParts.Length);
            // Null is passed for the bounding box, so none is computed from the result points
            // here.
            return new ShpPolygon(null, numParts, numPoints, tempParts, pointList);
        }

        /// <summary>
        /// Вызов объединения
        /// </summary>
        /// <param name="type">Тип объединения</param>
        /// <param name="shpObject1">Первый объект</param>
        /// <param name="shpObject2">Второй объект</param>
        /// <param name="shpObject">Объединенный объект</param>
        /// <returns>Флаг успеха</returns>
        public bool DoOperation(OperationType type, ShpObject shpObject1, ShpObject shpObject2, out ShpObject shpObject)
        {
            // Stays false unless the native call reports at least one result part; the early
            // returns below leave it false with no input blocks still allocated.
            bool result = false;
            shpObject = null;

            // Normalize works on a single polygon, so shpObject2 is ignored and may be null; every
            // other type needs both inputs to be polygons.
            if (type == OperationType.Normalize)
            {
                if (!PrepareParameters(shpObject1, ref numParts1, ref parts1, ref numPoints1, ref points1))
                {
                    return result;
                }
            }
            else
            {
                if (!PrepareParameters(shpObject1, shpObject2))
                {
                    return result;
                }
            }

            // Each of the five OperationType values has a case; a value outside the enum matches
            // none, leaves result false and still goes through the cleanup below.
            switch (type)
            {
                case OperationType.Intersection:
                {
                    intersectPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                      ref numParts, ref parts, ref numPoints, ref points);
                    if (numParts > 0)
                    {
                        // MakeResult can still return null, for example when parts come back but
                        // numPoints is 0, so a true result does not guarantee a non-null
                        // shpObject.
                        shpObject = MakeResult();
                        result = true;
                    }
                }
                break;
                case  OperationType.Subtraction:
                {
                    subtractPolygon(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                    ref numParts, ref parts, ref numPoints, ref points);
                    if (numParts > 0)
                    {
                        shpObject = MakeResult();
                        result = true;
                    }
                }
                break;
                case OperationType.Combine:
                {
                    joinPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                 ref numParts, ref parts, ref numPoints, ref points);
                    if (numParts > 0)
                    {
                        shpObject = MakeResult();
                        result = true;
                    }
                }
                break;
                case OperationType.CheckIntersection:
                {
                    // Runs the same native intersection but only reports whether any part came
                    // back; shpObject stays null and the returned geometry is never copied.
                    intersectPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                      ref numParts, ref parts, ref numPoints, ref points);
                    if (numParts > 0)
                    {
                        result = true;
                    }
                }
                break;
                case OperationType.Normalize:
                {
                    // Only the first polygon's fields are passed; the output is rebuilt through
                    // MakeResult, as in the binary cases.
                    standardizePolygon(numParts1, parts1, numPoints1, points1, ref numParts, ref parts, ref numPoints,
                                       ref points);
                    if (numParts > 0)
                    {
                        shpObject = MakeResult();
                        result = true;
                    }
                }
                break;
            }

            // releaseMemory comes after MakeResult has copied the output, since the returned
            // pointers are not read again. The input blocks are then freed and zeroed. A later
            // Normalize call never refills parts2 and points2, so it then passes IntPtr.Zero to
            // FreeHGlobal instead of an already freed pointer.
            releaseMemory();
            Marshal.FreeHGlobal(parts1);
            Marshal.FreeHGlobal(parts2);
            Marshal.FreeHGlobal(points1);
            Marshal.FreeHGlobal(points2);
            parts1 = IntPtr.Zero;
            parts2 = IntPtr.Zero;
            points1 = IntPtr.Zero;
            points2 = IntPtr.Zero;

            return result;
        }
    }

    /// <summary>
    /// Методы объединения (64bit)
    /// </summary>
    public class VectorOperation_64
    {
        #region Импорт DLL

        /// <summary>
        /// Binds the same five entry points as VectorOperation_32, but to Polygon2D_x64.dll. Apart
        /// from that library name the two classes match member for member, so a change to one
        /// belongs in the other too.
        /// </summary>
        [DllImport("Polygon2D_x64.dll")]
        private extern static int intersectPolygons(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1,
                                                    int numParts2, IntPtr parts2, int numPoints2, IntPtr points2,
                                                    ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        [DllImport("Polygon2D_x64.dll")]
        private extern static int subtractPolygon(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1,
                                                  int numParts2, IntPtr parts2, int numPoints2, IntPtr points2,
                                                  ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        [DllImport("Polygon2D_x64.dll")]
        private extern static int joinPolygons(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1,
                                               int numParts2, IntPtr parts2, int numPoints2, IntPtr points2,
                                               ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);

        [DllImport("Polygon2D_x64.dll")]
        private extern static int standardizePolygon(int numParts1, IntPtr parts1, int numPoints1, IntPtr points1,
                                                     ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points);


        [DllImport("Polygon2D_x64.dll")]
        private extern static int releaseMemory();
        
        #endregion

        #region Поля данных

        /// <summary>
        /// Same field layout and lifetime as in VectorOperation_32: input copies are freed and
        /// zeroed after each call, and outputs are overwritten through ref by the native functions.
        /// </summary>
        private int numParts1 = 0;
        private IntPtr parts1 = IntPtr.Zero;
        private int numPoints1 = 0;
        private IntPtr points1 = IntPtr.Zero;
        private int numParts2 = 0;
        private IntPtr parts2 = IntPtr.Zero;
        private int numPoints2 = 0;
        private IntPtr points2 = IntPtr.Zero;

        private IntPtr parts = IntPtr.Zero;
        private IntPtr points = IntPtr.Zero;
        private int numParts = 0;
        private int numPoints = 0;
        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Подготовка данных для Shape-объекта
        /// </summary>
        /// <param name="shpObject">Shape-объект</param>
        /// <param name="numParts">Кол-во частей</param>
        /// <param name="parts">Указатель на данные начала частей</param>
        /// <param name="numPoints">Кол-во точек</param>
        /// <param name="points">Указатель на данные точек</param>
        /// <returns>Флаг успешности</returns>
        private bool PrepareParameters(ShpObject shpObject, ref int numParts, ref IntPtr parts, ref int numPoints, ref IntPtr points)
        {
            if (shpObject == null)
            {
                return false;
            }
            if (shpObject.ShpType != ShapeTypes.Polygon)
            {
                return false;
            }
            var polygon = shpObject as ShpPolygon;
            numParts = polygon.NumParts;
            // Byte size is element size times part count. A polygon whose Parts array is empty
            // throws here; when this runs from VectorOperation, that exception ends in the
            // swallowing catch and the call returns false.
            int temp = Marshal.SizeOf(polygon.Parts[0]) * polygon.NumParts;
            parts = Marshal.AllocHGlobal(temp);
            Marshal.Copy(polygon.Parts, 0, parts, polygon.NumParts);

            numPoints = polygon.NumPoints;
            double[] temp1 = new double[numPoints * 2];
            for (int i = 0; i < numPoints; i++)
            {
                temp1[2 * i] = polygon.Points[i].X;
                temp1[2 * i + 1] = polygon.Points[i].Y;
            }
            temp = Marshal.SizeOf(temp1[0]) * temp1.Length;
            points = Marshal.AllocHGlobal(temp);
            Marshal.Copy(temp1, 0, points, temp1.Length);

            return true;
        }

        /// <summary>
        /// Подготовка данных для двух Shape-объектов
        /// </summary>
        /// <param name="shpObject1">Первый Shape-объект</param>
        /// <param name="shpObject2">Второй Shape-объект</param>
        /// <returns>Флаг успешности</returns>
        private bool PrepareParameters(ShpObject shpObject1, ShpObject shpObject2)
        {
            // The first polygon is prepared before the second, and only the first needs freeing on
            // failure, since a rejected second polygon allocates nothing.
            if (!PrepareParameters(shpObject1, ref numParts1, ref parts1, ref numPoints1, ref points1))
            {
                return false;
            }

            if (!PrepareParameters(shpObject2, ref numParts2, ref parts2, ref numPoints2, ref points2))
            {
                Marshal.FreeHGlobal(parts1);
                Marshal.FreeHGlobal(points1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Создание результата из данных
        /// </summary>
        /// <returns>Shape-объект</returns>
        private ShpObject MakeResult()
        {
            // With numParts or numPoints at zero there is nothing to copy, so null is returned
            // instead of an empty polygon.
            if (numParts <= 0 || numPoints <= 0)
            {
                return null;
            }

            double[] tempPoints = new double[numPoints*2];
            Marshal.Copy(points, tempPoints, 0, tempPoints.Length);
            ShpPoint[] pointList = new ShpPoint[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                pointList[i] = new ShpPoint(tempPoints[2 * i], tempPoints[2 * i + 1]);
            }

            int[] tempParts = new int[numParts];
            Marshal.Copy(parts, tempParts, 0, tempParts.Length);
            return new ShpPolygon(null, numParts, numPoints, tempParts, pointList);
        }

        #endregion
        

        /// <summary>
        /// Вызов объединения
        /// </summary>
        /// <param name="type">Тип объединения</param>
        /// <param name="shpObject1">Первый объект</param>
        /// <param name="shpObject2">Второй объект</param>
        /// <param name="shpObject">Объединенный объект</param>
        /// <returns>Флаг успеха</returns>
        public bool DoOperation(OperationType type, ShpObject shpObject1, ShpObject shpObject2, out ShpObject shpObject)
        {
            bool result = false;
            shpObject = null;

            if (type == OperationType.Normalize)
            {
                if (!PrepareParameters(shpObject1, ref numParts1, ref parts1, ref numPoints1, ref points1))
                {
                    return result;
                }
            }
            else
            {
                if (!PrepareParameters(shpObject1, shpObject2))
                {
                    return result;
                }
            }

            // The native return codes are ignored here as well; each case decides success from
            // numParts alone, which the native call has just written.
            switch (type)
            {
                case OperationType.Intersection:
                    {
                        intersectPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                          ref numParts, ref parts, ref numPoints, ref points);
                        if (numParts > 0)
                        {
                            shpObject = MakeResult();
                            result = true;
                        }
                    }
                    break;
                case OperationType.Subtraction:
                    {
                        subtractPolygon(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                        ref numParts, ref parts, ref numPoints, ref points);
                        if (numParts > 0)
                        {
                            shpObject = MakeResult();
                            result = true;
                        }
                    }
                    break;
                case OperationType.Combine:
                    {
                        joinPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                     ref numParts, ref parts, ref numPoints, ref points);
                        if (numParts > 0)
                        {
                            shpObject = MakeResult();
                            result = true;
                        }
                    }
                    break;
                case OperationType.CheckIntersection:
                    {
                        intersectPolygons(numParts1, parts1, numPoints1, points1, numParts2, parts2, numPoints2, points2,
                                          ref numParts, ref parts, ref numPoints, ref points);
                        if (numParts > 0)
                        {
                            result = true;
                        }
                    }
                    break;
                case OperationType.Normalize:
                    {
                        standardizePolygon(numParts1, parts1, numPoints1, points1, ref numParts, ref parts, ref numPoints, ref points);
                        if (numParts > 0)
                        {
                            shpObject = MakeResult();
                            result = true;
                        }
                    }
                    break;
            }

            releaseMemory();
            Marshal.FreeHGlobal(parts1);
            Marshal.FreeHGlobal(parts2);
            Marshal.FreeHGlobal(points1);
            Marshal.FreeHGlobal(points2);
            parts1 = IntPtr.Zero;
            parts2 = IntPtr.Zero;
            points1 = IntPtr.Zero;
            points2 = IntPtr.Zero;

            return result;
        }
    }
}

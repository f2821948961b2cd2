/*
 * Interpolates y at a given x from (x, y) samples kept sorted by x: linearly for order 1, or with
 * Neville's algorithm over order+1 neighbouring points for higher orders. Data comes either from
 * two lists, sorted at construction, or through AddValue after the (dataLength, order)
 * constructor, and is then sorted on the first lookup. currentIndex tells the modes apart: it is
 * -1 once the data is final. An exact x match returns its stored y.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.MathTools
{
    public class Interpolation
    {
        int order = 1;
        KeyValuePair<double, double>[] data;
        double[] c, d;

        public int Order
        {
            get { return order; }
            set
            {
                order = value;
                if (order < 1)
                    throw new NotSupportedException("The order must be at least 1.");

                if (order > 1)
                {
                    // The c and d tables hold order+1 entries for PolynominalInterpolation; linear
                    // interpolation needs neither.
                    c = new double[order + 1];
                    d = new double[order + 1];
                }
            }
        }

        public Interpolation(IList<double> xData, IList<double> yData, int order)
        {
            // Items in the longer list beyond the shorter list's length are dropped.
            int length = Math.Min(xData.Count, yData.Count);

            data = new KeyValuePair<double, double>[length];

            for (int i = 0; i < length; i++)
                data[i] = new KeyValuePair<double, double>(xData[i], yData[i]);

            // Sorting by x is what lets the indexer use BinarySearch.
            Array.Sort(data, comparer);
            Order = order;
        }

        KeyValuePairComparer comparer = new KeyValuePairComparer();

        class KeyValuePairComparer : IComparer<KeyValuePair<double, double>>
        {
            public int Compare(KeyValuePair<double, double> x, KeyValuePair<double, double> y)
            {
                return x.Key.CompareTo(y.Key);
            }
        }

        /// <summary>
        /// -1 marks data as final (list constructor, or already sorted); otherwise it is the next
        /// slot for AddValue.
        /// </summary>
        int currentIndex = -1;
        public Interpolation(int dataLength, int order)
        {
            data = new KeyValuePair<double, double>[dataLength];
            Order = order;
            currentIndex = 0;
        }

        public void AddValue(double x, double y)
        {
            if (currentIndex == -1)
            {
                throw new ArgumentException("Interpolation object must be constructed with 'Interpolation(int dataLength, int order)' to add data.");
            }

            // After sorting, AddValue throws ArgumentException; adding more than dataLength points
            // throws IndexOutOfRangeException.
            data[currentIndex] = new KeyValuePair<double, double>(x, y);
            currentIndex++;
        }

        public double this[double x]
        {
            get
            {
                // The first lookup after AddValue sorts the data, and throws if fewer than
                // dataLength points were added.
                if (currentIndex != -1)
                    SortData();

                int index = Array.BinarySearch(data, new KeyValuePair<double, double>(x, 0), comparer);

                if (index >= 0)
                    return data[index].Value;

                // The complement gives the insertion point: the first key above x, or data.Length
                // when x is above every key.
                index = ~index;

                if (data.Length < order + 1)
                    throw new ArgumentException("Cannot interpolate, the lenght of data must be at least order + 1");

                if (order == 1)
                {
                    // Out-of-range x is extrapolated from the two end points. Example with keys 1,
                    // 2, 4 and values 10, 20, 40, at x=3: index 2, giving (40-20)/(4-2)*(3-2)+20 =
                    // 30.
                    if (index == 0)
                        index = 1;
                    else if (index >= data.Length)
                        index = data.Length - 1;

                    KeyValuePair<double, double> data1 = data[index];
                    KeyValuePair<double, double> data0 = data[index - 1];

                    return (data1.Value - data0.Value) / (data1.Key - data0.Key) * (x - data0.Key) + data0.Value;
                }

                return PolynominalInterpolation(index, x);
            }
        }

        /// <summary>
        /// Chooses N = order+1 consecutive points around the insertion point, clamped to the array
        /// ends. y starts from the nearest point's value and is corrected by one c or d difference
        /// per Neville step. Example with keys 0 to 4, order 2, x=1.2: the insertion point is 2,
        /// but x is nearer key 1, so the nearest point is 1, start is 0 and end is 2.
        /// </summary>
        double PolynominalInterpolation(int closestIndex, double x)
        {
            int N = order + 1;
            int start = closestIndex - N / 2;

            if (closestIndex > 0)
            {
                if (closestIndex >= data.Length)
                    closestIndex = data.Length - 1;
                else if (x - data[closestIndex - 1].Key < data[closestIndex].Key - x)
                {
                    closestIndex--;

                    if ((N % 2) == 1)
                        start--;
                }
            }

            if (start < 0)
                start = 0;

            int end = start + N - 1;

            if (end >= data.Length)
            {
                end = data.Length - 1;
                start = end + 1 - N;
            }

            for (int i = 0; i < N; i++)
            {
                KeyValuePair<double, double> dataPoint = data[i + start];

                c[i] = dataPoint.Value;
                d[i] = dataPoint.Value;
            }

            // index tracks the table position just left of the nearest point. Each step adds c
            // (going right) or d (going left, moving index down), so the path stays centred on x.
            int index = closestIndex - start - 1;
            double y = data[closestIndex].Value;

            for (int m = 0; m < N - 1; m++)
            {
                int k = 0;

                for (int i = start; i < end - m; ++i)
                {
                    double ho = data[i].Key - x;
                    double hp = data[i + m + 1].Key - x;

                    double w = c[k + 1] - d[k];
                    double den = ho - hp;

                    // Equal x values among the chosen points make den zero, which throws.
                    if (den == 0)
                        throw new Exception("Two x values are identical.");

                    den = w / den;
                    d[k] = hp * den;
                    c[k] = ho * den;
                    ++k;
                }

                y += (2 * index + 1 < N - m - 1) ? c[index + 1] : d[index--];
            }

            return y;
        }

        void SortData()
        {
            // Runs once: it throws if the data is already sorted or not every slot is filled, then
            // marks the data as final.
            if (currentIndex == -1)
                throw new ArgumentException("Incorrect use: The data should not be re-sorted.");

            if (currentIndex != data.Length)
                throw new ArgumentException("Incorrect use: The data should not be sorted before all data value have been added.");

            Array.Sort(data, comparer);
            currentIndex = -1;
        }

        /// <summary>
        /// Evaluates the line through (x1, y1) and (x2, y2) at x. When x1 equals x2, the double
        /// division gives infinity or NaN rather than throwing.
        /// </summary>
        public static double Linear(double x, double x1, double x2, double y1, double y2)
        {
            return (y2 - y1) / (x2 - x1) * (x - x1) + y1;
        }
    }
}

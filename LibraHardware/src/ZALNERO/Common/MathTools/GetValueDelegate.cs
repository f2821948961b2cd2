/*
 * Declares a generic callback that maps a point of any type to a double.
 */
namespace ZALNERO.Common.MathTools
{
    public delegate double GetValueDelegate<T>(T point);
}

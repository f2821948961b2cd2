namespace ZALNERO.Libra.Common.LibraHardware.Calibration 
{
	/// <summary>
	/// Cubic spline and linear interpolation helpers for calibration curves; x values are expected
	/// in ascending order.
	/// </summary>
	public class Spline {

		// Cubic spline with not-a-knot end conditions
		public int spline_NAK(double[] x, double[] y, out double[] y2)
		{
			// Needs at least three points, because x[2] and i - 2 are used. y2 is allocated here,
			// and the method always returns 1.
			int n = x.Length;
			int i;
			double p, qn, sig, un;
			double[] u = new double[n];
			y2 = new double[n];
			double lo = 1.0f;
			double hi = 1.0f;

			// For equal first two intervals y2[0] = 2 and hi = 1. Otherwise ratios are used; e.g.
			// x = 0, 1, 3 gives y2[0] = 1.5 and hi = 0.5.
			if (x[1] - x[0] == x[2] - x[1])
			{
				y2[0] = 2;
				hi = 1;
			}
			else
			{
				y2[0] = (x[2] - x[0]) / (x[2] - x[1]);
				hi = (x[1] - x[0]) / (x[2] - x[1]);
			}

			u[0] = 0;
			// Decomposition loop of tridiagonal algorithm
			i = 1;
			sig = (x[i] - x[i - 1]) / (x[i + 1] - x[i - 1]);
			p = sig * y2[i - 1] + 2.0;
			y2[i] = sig - 1 + hi * sig;
			y2[i] /= p;
			u[i] = (y[i+1] - y[i]) / (x[i + 1] - x[i]) - (y[i] - y[i-1]) / (x[i] - x[i-1]);
			u[i] = (6.0 * u[i] / (x[i + 1] - x[i - 1]) - sig * u[i - 1]) / p;

			i = 2;
			for (; i < n - 1; i++)
			{
				sig = (x[i] - x[i - 1]) / (x[i + 1] - x[i - 1]);
				p = sig * y2[i - 1] + 2.0;
				y2[i] = (sig - 1) / p;
				u[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]) - (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
				u[i] = (6.0 * u[i] / (x[i + 1] - x[i - 1]) - sig * u[i - 1]) / p;
			}
			// BEZIER_NAK
			i = n-1 ;
			lo = 1;
			// Reverse substitution loop of tridiagonal algorithm
			if (x[i] - x[i-1] == x[i-1] - x[i-2])
			{ 
			  p = -2.0 + (lo*y2[i-2]);				
			}		
			else
			{ 
              p = -(x[i]-x[i-2])/(x[i]-x[i-1]) + (lo*y2[i-2]);			  
			}
			
			un = 0 - (lo*u[i-2]);

            qn = (x[i-1] - x[i-2])/(x[i] - x[i-1]) + (p * y2[i-1]);
			un -= (p*u[i-1]);

            y2[i] = un / qn;
			for (i = n-2; i >= 1; i--)
			{
				y2[i] = y2[i] * y2[i + 1] + u[i];
			}
                  
// BEZIER_NAK
 			y2[0] = u[0] - hi * y2[2] + (y2[0] * y2[1]); 
			return 1;
		}

		// Cubic spline with zero-based arrays
		public double[] spline_STARTZERO(double[] x, double[] y, double yp1, double ypn, double[] y2)
		{

			//Given arrays x and y containing a tabulated function, i.e., yi = f(xi),
			//with x in ascending order, and given values yp1 and ypn for the first derivative of the
			//interpolating function at the first and last points, respectively, this routine returns an array
			//y2 that contains the second derivatives of the interpolating function at the tabulated
			//points xi . If yp1 and/or ypn are larger than 0.99e30, the routine is signaled to set
			//the corresponding boundary condition for a natural spline, with zero second derivative on
			//that boundary.

			int n = x.Length;
			int i, k;
			double p, qn, sig, un;
			// y2 is supplied by the caller, must hold at least n entries, and is the array
			// returned.
			double[] u = new double[n];

			// A value above 0.99e30 (e.g. 1e31) selects a natural end with a zero second
			// derivative; ypn works the same way.
			if (yp1 > 0.99e30)
			{
				y2[0] = u[0] = 0.0;
			}
			else
			{
				y2[0] = -0.5;
				u[0] = (3.0 / (x[1] - x[0])) * ((y[1] - y[0]) / (x[1] - x[0]) - yp1);
			}
			for (i = 1; i < n - 1; i++)
			{ //This is the decomposition loop of the tridiagonal algorithm. y2 and u are used for temporary storage of the decomposed factors.
				sig = (x[i] - x[i - 1]) / (x[i + 1] - x[i - 1]);
				p = sig * y2[i - 1] + 2.0;
				y2[i] = (sig - 1.0) / p;
				u[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]) - (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
				u[i] = (6.0 * u[i] / (x[i + 1] - x[i - 1]) - sig * u[i - 1]) / p;
			}
			if (ypn > 0.99e30)
			{
				qn = un = 0.0;
			}
			else
			{
				qn = 0.5;
				un = (3.0 / (x[n - 1] - x[n - 2])) * (ypn - (y[n - 1] - y[n - 2]) / (x[n - 1] - x[n - 2]));
			}
			y2[n - 1] = (un - qn * u[n - 2]) / (qn * y2[n - 2] + 1.0);
			for (k = n - 2; k >= 0; k--) // This is the backsubstitution loop of the tridiagonal algorithm.
			{
				y2[k] = y2[k] * y2[k + 1] + u[k];
			}
			return y2;
		}

		public double splint_STARTZERO(double[] xa, double[] ya, double[] y2a, int N, double x)
		{
			//Given the arrays xa and ya, which tabulate a function (with the xa values in order),
			//and given the array y2a, which is the output from spline_STARTZERO, and given a
			//value of x, this routine returns a cubic-spline interpolated value y

			int klo = 0;
			// N sets how many points are searched; an x outside the table extrapolates with the
			// end interval's cubic.
			int khi = N - 1;
			int k;
			while (khi - klo > 1)
			{
				k = (khi + klo) / 2;
				if (xa[k] > x) khi = k;
				else klo = k;
			}
			{
				double h = xa[khi] - xa[klo];
				// Duplicate xa values return 0.0, which cannot be told apart from an interpolated
				// 0.
				if (h == 0.0) return 0.0;// Bad xa input
				double a = (xa[khi] - x) / h;
				double b = (x - xa[klo]) / h;
				// At a midpoint a = b = 0.5, giving (ya[klo] + ya[khi]) / 2 - 0.375 * (y2a[klo] +
				// y2a[khi]) * h * h / 6.
				return a * ya[klo] + b * ya[khi] + ((a * a * a - a) * y2a[klo] + (b * b * b - b) * y2a[khi]) * (h * h) / 6.0;
			}
		}

// Cubic spline with one-based arrays
public int spline(double[] x, double[] y, int n, double yp1, double ypn, double[] y2)
{

	//Given arrays x[1..n] and y[1..n] containing a tabulated function, i.e., yi = f(xi),
	//with x1 < x2 < : : : < xN , and given values yp1 and ypn for the first derivative of the
	//interpolating function at points 1 and n, respectively, this routine fills an array
	//y2[1..n] that contains the second derivatives of the interpolating function at the tabulated
	//points xi . If yp1 and/or ypn are larger than 0.99e30, the routine is signaled to set
	//the corresponding boundary condition for a natural spline, with zero second derivative on
	//that boundary.

		int i, k;
		double p, qn, sig, un;
		// Index 0 is unused; x, y and y2 need n + 1 entries, while u only ever uses indices up to
		// n - 1.
		double[] u = new double[n];

		if (yp1 > 0.99e30)
		{
			y2[1] = u[1] = 0.0;
		}
		else
		{
				y2[1] = -0.5;
				u[1] = (3.0 / (x[2] - x[1])) * ((y[2] - y[1]) / (x[2] - x[1]) - yp1);
		}
		for (i = 2; i < n; i++)
		{ //This is the decomposition loop of the tridiagonal algorithm. y2 and u are used for temporary storage of the decomposed factors.
			sig = (x[i] - x[i - 1]) / (x[i + 1] - x[i - 1]);
			p = sig * y2[i - 1] + 2.0;
			y2[i] = (sig - 1.0) / p;
			u[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]) - (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
			u[i] = (6.0 * u[i] / (x[i + 1] - x[i - 1]) - sig * u[i - 1]) / p;
		}
		if (ypn > 0.99e30)
		{
				qn = un = 0.0;
		}
		else
		{
			qn = 0.5;
			un = (3.0 / (x[n] - x[n - 1])) * (ypn - (y[n] - y[n - 1]) / (x[n] - x[n - 1]));
		}
			y2[n] = (un - qn * u[n - 1]) / (qn * y2[n - 1] + 1.0);
		for (k = n - 1; k > 0; k--) // This is the backsubstitution loop of the tridiagonal algorithm.
		{
			y2[k] = y2[k] * y2[k + 1] + u[k];
		}
		return 1;
	}



	public int splint(double[] xa, double[] ya, double[] y2a, int n, double x, double[] y)
	{
		//Given the arrays xa[1..n] and ya[1..n], which tabulate a function (with the xa values in order),
		//and given the array y2a[1..n], which is the output from spline above, and given a
		//value of x, this routine stores a cubic-spline interpolated value in y[0]
		int klo = 1;
		int khi = n;
		int k;
		while (khi - klo > 1)
		{
			k = (khi + klo) / 2;
			if (xa[k] > x) khi = k;
			else klo = k;
		}
		{
			double h = xa[khi] - xa[klo];
			// With duplicate xa values it returns 0 and leaves y[0] unchanged; otherwise it
			// returns 1.
			if (h == 0.0) return 0;// Bad xa input
			double a = (xa[khi] - x) / h;
			double b = (x - xa[klo]) / h;
			y[0] = a * ya[klo] + b * ya[khi] + ((a * a * a - a) * y2a[klo] + (b * b * b - b) * y2a[khi]) * (h * h) / 6.0;
			return 1;
		}
	}

public double[] ReduceArray(double[] x, double[] y, double[] newX)
{
	// Linear resampling of y at each newX. k carries over between points, so newX must be
	// ascending and x must not be empty.
	int n = newX.Length;
	int nn = x.Length;
	double[] returnArray = new double[newX.Length];
	int k = 0;
	int i;

	for (i=0; i<n;i++)
	{
		for (; (k < nn) && (x[k] < newX[i]); k++)
		{
		}
		// Points beyond the last x take y[nn - 1], and points at or before x[0] take y[0]; e.g. x
		// = {0, 10}, y = {0, 100}, newX = 2.5 gives 25.
		if (k >= nn)
		{
			returnArray[i] = y[nn - 1];
		}
		else if (k > 0)
		{
			returnArray[i] = ((y[k] * (newX[i] - x[k - 1])) + y[k - 1] * (x[k] - newX[i]))/(x[k]-x[k-1]);
		} else {
			returnArray[i] = y[0];}
		
	}
			return returnArray;

}

public double Inrterpolate(double[] x, double[] y, double newX)
{

	int k = 0;
	int n = x.Length;
	double xn = x[n-1];
	// Clamps to the end values outside the table; newX equal to the last x returns its y directly.
	if (newX < x[0]) 
        {
			return y[0];
		}
		if (newX >= xn)
        {
			return y[n - 1];
		}
		
		for (k = 0; (k < n) && (x[k] < newX); k++)
		{
		}
		// Here k is between 1 and n - 1 unless newX equals x[0]; e.g. x = {100, 200}, y = {1, 3},
		// newX = 150 gives 2.
		if (k > 0)
		{
			return ((y[k] * (newX - x[k - 1])) + y[k - 1] * (x[k] - newX)) / (x[k] - x[k - 1]);
		} else {
			return y[0];}
}

	}

}

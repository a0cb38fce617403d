/*
 * Finds the real roots of a·x³+b·x²+c·x+d and returns them in a PolynomialRoots3d, whose real
 * field tells how many of x0..x2 were filled. The static Solve divides by a, derives q and r, then
 * takes the three-root cosine branch when r² < q³ and the single-root branch otherwise, using a
 * range-reduced Newton cube root.
 */
using System;

namespace BezierCurves
{
	internal struct Polynomial3d
	{
		#region Variable
		internal double a;
		internal double b;
		internal double c;
		internal double d;
		#endregion

		#region Constructor
		internal Polynomial3d(double a, double b, double c, double d)
		{
			if (a == 0d)
			{
				throw new InvalidOperationException("First term in polynomial can not be 0.");
			}

			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
		}
		#endregion

		#region Callback
		internal double Solve(double x)
		{
			return a * x * x * x + b * x * x + c * x + d;
		}

		internal PolynomialRoots3d Solve()
		{
			return Solve(a, b, c, d);
		}

		internal static PolynomialRoots3d Solve(double a, double b, double c, double d)
		{
			// a must be non-zero because every coefficient is divided by it; a default struct has
			// a = 0, so Solve() on it throws.
			if (a == 0d)
			{
				throw new InvalidOperationException("First term in polynomial can not be 0.");
			}

			PolynomialRoots3d roots = default(PolynomialRoots3d);

			double bNorm = b / a;
			double cNorm = c / a;
			double dNorm = d / a;
			double bSquared = bNorm * bNorm;
			double q = (bSquared - 3d * cNorm) / 9d;
			double r = (bNorm * (2d * bSquared - 9d * cNorm) + 27d * dNorm) / 54d;
			double rSquared = r * r;
			double qCubed = q * q * q;

			if (rSquared < qCubed)
			{
				// r² < q³ forces q > 0; the clamp keeps rounding from pushing the ratio outside
				// the [-1, 1] domain of Acos.
				double ratio = Math.Max(-1d, Math.Min(1d, r / Math.Sqrt(qCubed)));
				double theta = Math.Acos(ratio);
				double shift = bNorm / 3d;
				double scale = -2d * Math.Sqrt(q);

				roots.real = 3;
				roots.x0 = scale * Math.Cos(theta / 3d) - shift;
				roots.x1 = scale * Math.Cos((theta + 2d * Math.PI) / 3d) - shift;
				roots.x2 = scale * Math.Cos((theta - 2d * Math.PI) / 3d) - shift;
			}
			else
			{
				// u gets the sign opposite to r, and v = q/u is guarded for u = 0.
				double u = -CubeRoot(Math.Abs(r) + Math.Sqrt(rSquared - qCubed));
				if (r < 0d)
				{
					u = -u;
				}

				double v = u != 0d ? q / u : 0d;
				double shift = bNorm / 3d;

				roots.real = 1;
				roots.x0 = u + v - shift;
			}

			return roots;
		}
		#endregion

		#region Extension
		private static double CubeRoot(double x)
		{
			if (x > 0d)
			{
				return Root3(x);
			}

			if (x < 0d)
			{
				return -Root3(-x);
			}

			return 0d;
		}

		/// <summary>
		/// Needs x &gt; 0, which CubeRoot ensures; x is scaled by powers of 8 into [1, 8] so six
		/// Newton steps from 1.5 converge, e.g. 27 becomes 3.375 with scale 2, root 1.5, result 3.
		/// </summary>
		private static double Root3(double x)
		{
			double scale = 1d;
			while (x < 1d)
			{
				x *= 8d;
				scale *= 0.5;
			}

			while (x > 8d)
			{
				x *= 0.125;
				scale *= 2d;
			}

			double guess = 1.5;
			for (int i = 0; i < 6; i++)
			{
				guess -= (1d / 3d) * (guess - x / (guess * guess));
			}

			return guess * scale;
		}
		#endregion
	}

	internal struct PolynomialRoots3d
	{
		internal int real;
		internal double x0;
		internal double x1;
		internal double x2;

		/// <summary>
		/// Ignores real; slots past it keep the default 0.
		/// </summary>
		internal double this[int i]
		{
			get
			{
				switch (i)
				{
					case 0:
						return x0;
					case 1:
						return x1;
					case 2:
						return x2;
					default:
						throw new IndexOutOfRangeException("Index out of range: " + i);
				}
			}
		}
	}
}

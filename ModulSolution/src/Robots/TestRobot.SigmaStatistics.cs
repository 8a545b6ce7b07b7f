/*
 * Computes the population mean and standard deviation of the Value fields in this._scaner._data.
 * It then counts how many points fall within one, two and three deviations of the mean and writes
 * the counts and percentages to the log. Execute reads the same list twice, because the second
 * pass needs the mean and deviation from the first. StdDev gives a one-pass running computation
 * over a plain list of doubles, and the other overrides do nothing or return null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Documents;

using DralaTec;
using DralaTec.ScanerModel;
using DralaTec.Model.Statistics;

namespace ModulSolution.Robots
{
    public class TestRobot : Script
    {
    #pragma warning disable 1591
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Execute()
		{
            double sum = 0;
            double sumSquared = 0;
            double average = 0;
            double standardDev = 0;
            int count = 0;
            for (int index = 0; index < this._scaner._data.Count; index++)
            {
                count++;
                sum += this._scaner._data[index].Value;
                sumSquared += Math.Pow(this._scaner._data[index].Value, 2);
            }
            average = sum / count;
            // Population variance as (sum of squares − sum²/count)/count; for values 1, 2, 3 this
            // is (14 − 36/3)/3 = 2/3, so the deviation is about 0.816.
            standardDev = ((sumSquared - (Math.Pow(sum, 2) / count)) / count);
            standardDev = Math.Sqrt(standardDev);

            int c1 = 0;
            int c2 = 0;
            int c3 = 0;
            for (int index = 0; index < this._scaner._data.Count; index++)
            {
                // The three bands are nested, so c1 ≤ c2 ≤ c3; for 1, 2, 3 only the value 2 lies
                // within 0.816 of the mean 2, giving c1 = 1 and c2 = c3 = 3.
                if (Math.Abs(this._scaner._data[index].Value - average) <= standardDev)
                    c1++;
                if (Math.Abs(this._scaner._data[index].Value - average) <= 2 * standardDev)
                    c2++;
                if (Math.Abs(this._scaner._data[index].Value - average) <= 3 * standardDev)
                    c3++;
            }

            // Each percentage is taken against count, so c1 = 1 of 3 points gives 100.0 * 1 / 3,
            // rounded to 33.33.
            Log("Кол-во точек - " + count + "\n" +
                "Сред. Ариф. - " + average + "\n" +
                "Станд. откл. - " + standardDev + "\n" +
                "Правило 1 Сигма - " + c1 + "    Процент - " + Math.Round((100.0 * c1 / count), 2) + "\n" +
                "Правило 2 Сигма - " + c2 + "    Процент - " + Math.Round((100.0 * c2 / count), 2) + "\n" +
                "Правило 3 Сигма - " + c3 + "    Процент - " + Math.Round((100.0 * c3 / count), 2) + "\n"
                );
		}
		
		/// <summary>
		/// Keeps a running mean M and a running sum S of squared deviations, so the list is read
		/// once; for 2, 4, M goes 2 then 3, S goes 0 then 2, and 2/2 gives 1.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double StdDev(System.Collections.Generic.List<double> valueList)
		{
            double M = 0.0;
            double S = 0.0;
            int k = 0;
            foreach (double x in valueList)
            {
                k++;
                double delta = x - M;
                M = M + delta / k;
                S = S + delta * (x - M);
            }

            // Dividing by k gives the population figure, as Execute does; with one value or none,
            // S is still 0, so the result is 0.
            if (k > 1)
            {
                S = S / k;
            }
            return Math.Sqrt(S);
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetSettingDefault()
		{
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override System.Collections.Generic.List<global::DralaTec.ScanerModel.ScanerParamModel> AddColumnToMainTable()
		{
			// Returns null rather than a list, so no columns are supplied.
			return null;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetUserStatisticParamOnEndTest()
		{
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override System.Collections.Generic.List<global::DralaTec.Model.Statistics.UserStatisticParam> CreateUserStatisticParam()
		{
			return null;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void GetAttributesStratetgy()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TestRobot()
		{ }
	}
}

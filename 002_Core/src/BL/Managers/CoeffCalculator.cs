/*
 * Computes combined odds for accumulator and system bets from a collection of selection
 * coefficients. A static table of system types drives GetBetSystems, which builds one
 * CommonBetSystem per row whose selection count matches and averages the products of every
 * combination of the row's size through CalculateSystemCoeff and the recursive SumProduct.
 * GetExpressSystem takes the row marked with -1 and fills it with the plain product from
 * CalculateExpressCoeff. The table is only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.BL.Managers
{
    /// <summary>
    /// Калькулятор для расчета коэфффициентов экспрессов и системных ставок
    /// </summary>
    public static class CoeffCalculator
    {
        class SystemType
        {
            /// <summary>
            /// M is the number of selections combined in each variant, L the number of selections
            /// the system needs, and N the variant count, which for every row with positive L
            /// equals C(L, M), e.g. M=2, L=4 gives N=6; rows 1 and 2 carry negative L values as
            /// markers.
            /// </summary>
            public int Id; public int M; public int N; public int L;
            public SystemType(int id, int m, int n, int l)
            {
                this.Id = id;
                this.M = m;
                this.N = n;
                this.L = l;
            }
        }
        /// <summary>
        /// Positive-L rows run from 2 of 3 up to 15 of 16, so fewer than 3 or more than 16
        /// coefficients match no system row.
        /// </summary>
        private static List<SystemType> systems = new List<SystemType>()
        {
            new SystemType(1, 1, 1, -2),
            new SystemType(2, 1, 1, -1),

            new SystemType(3, 2, 3, 3),
            new SystemType(4, 2, 6, 4),
            new SystemType(5, 2, 10, 5),
            new SystemType(6, 2, 15, 6),
            new SystemType(7, 2, 21, 7),
            new SystemType(8, 2, 28, 8),
            new SystemType(9, 2, 36, 9),
            new SystemType(10, 2, 45, 10),
            new SystemType(11, 2, 55, 11),
            new SystemType(12, 2, 66, 12),
            new SystemType(13, 2, 78, 13),
            new SystemType(14, 2, 91, 14),
            new SystemType(15, 2, 105, 15),
            new SystemType(16, 2, 120, 16),
            new SystemType(17, 3, 4, 4),
            new SystemType(18, 3, 10, 5),
            new SystemType(19, 3, 20, 6),
            new SystemType(20, 3, 35, 7),
            new SystemType(21, 3, 56, 8),
            new SystemType(22, 3, 84, 9),
            new SystemType(23, 3, 120, 10),
            new SystemType(24, 3, 165, 11),
            new SystemType(25, 3, 220, 12),
            new SystemType(26, 3, 286, 13),
            new SystemType(27, 3, 364, 14),
            new SystemType(28, 3, 455, 15),
            new SystemType(29, 3, 560, 16),
            new SystemType(30, 4, 5, 5),
            new SystemType(31, 4, 15, 6),
            new SystemType(32, 4, 35, 7),
            new SystemType(33, 4, 70, 8),
            new SystemType(34, 4, 126, 9),
            new SystemType(35, 4, 210, 10),
            new SystemType(36, 4, 330, 11),
            new SystemType(37, 4, 495, 12),
            new SystemType(38, 4, 715, 13),
            new SystemType(39, 4, 1001, 14),
            new SystemType(40, 5, 6, 6),
            new SystemType(41, 5, 21, 7),
            new SystemType(42, 5, 56, 8),
            new SystemType(43, 5, 126, 9),
            new SystemType(44, 5, 252, 10),
            new SystemType(45, 5, 462, 11),
            new SystemType(46, 5, 792, 12),
            new SystemType(47, 6, 7, 7),
            new SystemType(48, 6, 28, 8),
            new SystemType(49, 6, 84, 9),
            new SystemType(50, 6, 210, 10),
            new SystemType(51, 6, 462, 11),
            new SystemType(52, 6, 924, 12),
            new SystemType(53, 7, 8, 8),
            new SystemType(54, 7, 36, 9),
            new SystemType(55, 7, 120, 10),
            new SystemType(56, 7, 330, 11),
            new SystemType(57, 7, 792, 12),
            new SystemType(58, 8, 9, 9),
            new SystemType(59, 8, 45, 10),
            new SystemType(60, 8, 165, 11),
            new SystemType(61, 8, 495, 12),
            new SystemType(62, 9, 10, 10),
            new SystemType(63, 9, 55, 11),
            new SystemType(64, 9, 220, 12),
            new SystemType(65, 9, 715, 13),
            new SystemType(66, 10, 11, 11),
            new SystemType(67, 10, 66, 12),
            new SystemType(68, 10, 286, 13),
            new SystemType(69, 11, 12, 12),
            new SystemType(70, 11, 78, 13),
            new SystemType(71, 11, 364, 14),
            new SystemType(72, 12, 13, 13),
            new SystemType(73, 12, 91, 14),
            new SystemType(74, 12, 455, 15),
            new SystemType(75, 13, 14, 14),
            new SystemType(76, 13, 105, 15),
            new SystemType(77, 13, 560, 16),
            new SystemType(78, 14, 15, 15),
            new SystemType(79, 14, 120, 16),
            new SystemType(80, 15, 16, 16),
        };

        public static IEnumerable<CommonBetSystem> GetBetSystems(IEnumerable<decimal> coeffsCollection)
        {
            var result = new List<CommonBetSystem>();
            // Rows are matched on L alone; four coefficients select rows 4 and 17, that is 2 of 4
            // and 3 of 4.
            foreach (var s in systems.Where(q => q.L == coeffsCollection.Count()))
            {
                // The coefficient is already rounded to four places before the conversion to
                // double; Sum is left unset here.
                var p = new CommonBetSystem() { Id = s.Id, VariantsCount = s.N, OverallCoefficientValue = (double)CalculateSystemCoeff(s.M, s.N, coeffsCollection) };

                result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// Расчет экспресса без системы (суммы)
        /// </summary>
        public static CommonBetSystem GetExpressSystem(IEnumerable<decimal> coeffsCollection, double summ, bool IsLive)
        {
            // Only row 2 has L = -1, so the result gets Id 2 and a variant count of one.
            var expressSystem = systems.Where(s => s.L == -1).FirstOrDefault();
            var s = new CommonBetSystem();
            if (expressSystem != null)
            {
                s.Id = expressSystem.Id;
                s.OverallCoefficientValue = (double)CoeffCalculator.CalculateExpressCoeff(coeffsCollection, IsLive);
                s.VariantsCount = expressSystem.N;
                s.Sum = summ;
            }
            return s;
        }

        public static decimal CalculateExpressCoeff(IEnumerable<decimal> coeffsCollection, bool IsLive)
        {
            int n = coeffsCollection.Count();
            // An empty collection yields zero rather than the product's identity value of one.
            if (n < 1) return decimal.Zero;
            var res = decimal.One;
            foreach (var k in coeffsCollection)
            {
                res *= k;
            }
            // Live odds are truncated to four places through the long cast, others rounded: 1.11 ×
            // 1.33 × 1.57 = 2.317791 gives 2.3177 live and 2.3178 otherwise.
            return IsLive ? (decimal)(long)(res * 10000.0M) / 10000.0M : Math.Round(res, 4);
        }

        /// <summary>
        /// Расчет коэффициента системной ставки
        /// </summary>
        public static decimal CalculateSystemCoeff(long expressSize, long betsNumber, IEnumerable<decimal> coeffsCollection)
        {
            var coeffs = new Dictionary<long, decimal>();
            // Coefficients are keyed from 1 so SumProduct can start at index 1 and stop at
            // coeffs.Count.
            for (int r = 0; r < coeffsCollection.Count(); ++r) coeffs[r + 1] = coeffsCollection.ElementAt(r);
            // For coefficients 2, 3, 4 with expressSize 2 and betsNumber 3 the pair products sum
            // to 26, giving 8.6667; a betsNumber of zero throws DivideByZeroException.
            return Math.Round(SumProduct(1L, expressSize, coeffs) / (decimal)betsNumber, 4);
        }
        /// <summary>
        /// Sum of All Possibilities Combinations
        /// </summary>
        private static decimal SumProduct(long startIndex, long depth, Dictionary<long, decimal> coeffs)
        {
            decimal sumIfRes;
            long index;
            // Depth zero closes one combination and contributes one to the product the callers
            // build.
            if (depth == 0) return decimal.One;
            // Each index from startIndex becomes the next member and is multiplied by the sum over
            // completions using only later indices, so each ascending combination counts once; a
            // branch that runs out of indices with depth left skips the loop and adds zero. For 2,
            // 3, 4 at depth 2: 2·(3+4) + 3·4 + 4·0 = 26.
            for (sumIfRes = default(decimal), index = startIndex; index <= coeffs.Count; ++index)
            {
                decimal rest = SumProduct(index + 1L, depth - 1L, coeffs);
                decimal coeff = coeffs[index];
                sumIfRes += coeff * rest;
            }
            return sumIfRes;
        }
    }
}

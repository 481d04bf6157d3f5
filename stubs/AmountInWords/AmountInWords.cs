// Stand-in for the AmountInWords library (amount in rupees and paise as words), which no registry serves;
// only the member CAP's pages call.
using System;
using System.Text;

namespace AmountInWords
{
    public class AmountInWords
    {
        static readonly string[] Ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        // 1234.5 -> "Rupees One Thousand Two Hundred Thirty Four and Fifty Paise Only" (Indian grouping: lakh, crore).
        public string ConvertIntoWords(decimal amount)
        {
            decimal value = Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero);
            long rupees = (long)decimal.Truncate(value);
            int paise = (int)((value - rupees) * 100);
            StringBuilder sb = new StringBuilder(amount < 0 ? "Minus " : "");
            if (rupees > 0 || paise == 0)
            {
                sb.Append("Rupees " + Words(rupees));
            }
            if (paise > 0)
            {
                sb.Append((rupees > 0 ? " and " : "") + Words(paise) + " Paise");
            }
            return sb.Append(" Only").ToString();
        }

        static string Words(long n)
        {
            if (n < 20)
            {
                return Ones[n];
            }
            if (n < 100)
            {
                return Tens[n / 10] + (n % 10 > 0 ? " " + Ones[n % 10] : "");
            }
            if (n < 1000)
            {
                return Part(n, 100, "Hundred");
            }
            if (n < 100000)
            {
                return Part(n, 1000, "Thousand");
            }
            if (n < 10000000)
            {
                return Part(n, 100000, "Lakh");
            }
            return Part(n, 10000000, "Crore");
        }

        static string Part(long n, long unit, string name)
        {
            return Words(n / unit) + " " + name + (n % unit > 0 ? " " + Words(n % unit) : "");
        }
    }
}

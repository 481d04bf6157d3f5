// Stand-in for the AmountInWords library (amount in rupees and paise as words), which no registry serves;
// only the member CAP's pages call.
using System;

namespace AmountInWords
{
    public class AmountInWords
    {
        public string ConvertIntoWords(decimal amount)
        {
            throw new NotImplementedException();
        }
    }
}

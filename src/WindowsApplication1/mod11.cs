using System;

//контрола на матичен број (ЕМБГ) по модул 11
namespace WindowsApplication1
{
    public class mod11 : Kontrola
    {
        public mod11(string em, string h)
        {
            errmessage = em;
            hint = h;
            kod = "010";
        }

        /// <summary>
        /// Контролната цифра на ЕМБГ: тежини 7,6,5,4,3,2 двапати, 11 - (збир mod 11);
        /// остаток 11 дава 0, а 10 е невалиден.
        /// </summary>
        public bool licen_maticen(string s)
        {
            if (s.Length != 13) return false;
            int zbir = 0;
            for (int i = 0; i < 12; i++)
            {
                if (!Char.IsDigit(s[i])) return false;
                zbir += (s[i] - '0') * (7 - i % 6);
            }
            int m = 11 - zbir % 11;
            if (m == 10) return false;
            if (m == 11) m = 0;
            return Char.IsDigit(s[12]) && m == s[12] - '0';
        }
    }
}

using System;

//контрола за задолжителните полиња
namespace WindowsApplication1
{
    public class Mandatory : Kontrola
    {
        public Mandatory(string em, string h)
        {
            errmessage = em;
            hint = h;
            kod = "001";
        }

        /// <summary>
        /// проверка дали полето има вредност
        /// </summary>
        public bool check(DetailItem di)
        {
            return di.getContentString().Trim().Length > 0;
        }
    }
}

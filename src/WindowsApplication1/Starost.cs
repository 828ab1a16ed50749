/*
 * Checks that a person is past fifteen at the start of a given month, taking the birth date from
 * the first seven characters of an item's value; a failure appends the error and hint texts.
 */
using System;
using System.Linq;

namespace WindowsApplication1
{
  public class Starost : Kontrola
  {
    public Starost(string em, string h)  // constructor
    {
      errmessage = em;
      hint = h;
      kod = "008";
    }

    public bool check(string field, DetailItem di, string mesec, string godina, ref string greski, ref string hin)
    {
      pole = field;
      try
      {
        //create a date from the birth number
        string tts = di.getContentString().Substring(0, 7);
        int camb;
        // The fifth character picks the millennium for the three year digits: "0105990" gives 1000
        // + 990 = 1990, while "0105005" gives 2000 + 005 = 2005.
        if (tts[4] < '8') camb = 2000; else camb = 1000;
        DateTime datbirth = new DateTime(camb + Convert.ToInt16(tts.Substring(4, 3), ci), Convert.ToInt16(tts.Substring(2, 2), ci), Convert.ToInt16(tts.Substring(0, 2), ci));
        DateTime datmax = new DateTime(Convert.ToInt16(godina, ci), Convert.ToInt16(mesec, ci), 1);  // month is now 1, 2 etc.

        //compare dates
        datbirth = datbirth.AddYears(15);
        datbirth = datbirth.AddDays(1);
        // Fails when the first of the month comes before birth plus 15 years plus 1 day: born 1
        // May 1990 gives 2 May 2005, so May 2005 fails and June 2005 passes.
        if (datmax.CompareTo(datbirth) < 0)
        {
          greski += error();
          hin += hints();
          return false;
        }
        else return true;
      }
      catch (Exception e)
      {
        // Short strings, non-digits and impossible dates throw and are reported like an underage
        // value.
        Console.WriteLine(e.Message);
        greski += error();
        hin += hints();
        return false;
      }
    }

  } // end of class Starost
} // end of namespace WindowsApplication1

/*
 * Checks that an item's value is one of a given set of integers, either as text with error and
 * hint recorded, or numerically with no messages.
 */
namespace WindowsApplication1
{
  public class Union : Kontrola
  {
    public Union(string em)  // constructor
    {
      errmessage = em;
      kod = "009";
    }

    public bool check(string field, DetailItem di, int[] mnozVrednosti, ref string greski, ref string hin)
    {
      int i;
      bool proverka = false;
      pole = field;
      // The hint is rebuilt on every call, then lists every allowed value, each followed by a
      // space.
      hint = "Вредноста треба да припаѓа во множеството вредности:";

      for (i = 0; i < mnozVrednosti.Length; i++)
      {
        hint = hint + mnozVrednosti[i] + " ";
        // Compared as text, so with the set {1, 2} the content "02" or " 2" does not match "2" and
        // fails.
        if (di.getContentString() == mnozVrednosti[i].ToString(ci)) proverka = true;
      }

      if (!proverka)
      {
        greski += error();
        hin += hints();
        return false;
      }
      else return true;
    }

    public bool checkNoError(DetailItem di, int[] mnozVrednosti)
    {
      int i;
      bool proverka = false;
      for (i = 0; i < mnozVrednosti.Length; i++)
        if (di.getContentInt() == mnozVrednosti[i]) proverka = true;
      // An empty set leaves proverka false, so both methods return false.
      if (!proverka) return false;
      else return true;
    }
  } // end of class Union
} // end of namespace WindowsApplication1

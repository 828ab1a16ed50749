/*
 * Checks a detail item's value against an expected type and maximum length, and whether a float
 * holds a whole number. Each check compares the item's declared type and text length first; then,
 * for non-empty int or float values, it tries to parse the text with ci and turns any exception
 * into false. String-typed values get only the type and length tests. Nothing is written to error
 * or hint texts, so callers get only the boolean.
 */
using System;

namespace WindowsApplication1
{
  public class Tip_i_Golemina : Kontrola
  {
    public Tip_i_Golemina()  // constructor
    {
    }

    public bool check(DetailItem di, string ct, int correctSize)
    {
      // Any type name other than "int" or "float" falls back to string.
      DetailItem.Types dt = DetailItem.Types.string_;
      if (ct.Equals("int")) dt = DetailItem.Types.int_;
      else if (ct.Equals("float")) dt = DetailItem.Types.float_;

      // znaci dali vrednosta mi dadena a konverzija ok za dt
      if (di.tip != dt || di.getContentString().Length > correctSize)
      {
          return false;
      }
      else
      {
        try
        {
          // Empty content skips parsing and passes once the type matches.
          if (di.getContentString().Length > 0)
            if (dt == DetailItem.Types.int_)
            {
              // Only parseability matters and the result is discarded; a fraction or a value
              // outside the long range throws and fails.
              Convert.ToInt64(di.getContentString(), ci);
            }
            else if (dt == DetailItem.Types.float_)
            {
              // When the point is the last character, Substring asks for two characters past the
              // end and throws, which the catch turns into false, so "12." fails.
              if (di.getContentString().IndexOf(".") >= 0 && (di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(50) 
                  || di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(0))) return false;
              Convert.ToDouble(di.getContentString(), ci);
            }
        }
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
					return false;
				}
			  return true;
			}
		}


    /// <summary>
    /// Works like the overload above but takes the type directly instead of its name.
    /// </summary>
    public bool check(DetailItem di, DetailItem.Types correctType, int correctSize)
    {
      // znaci dali vrednosta mi dadena a konverzija ok za dt
      if (di.tip != correctType || di.getContentString().Length > correctSize)
      {
        return false;
      }
      else
      {
        try
        {
          if (di.getContentString().Length > 0)
            if (correctType == DetailItem.Types.int_)
            {
              Convert.ToInt64(di.getContentString(), ci);
            }
            else if (correctType == DetailItem.Types.float_)
            {
              if (di.getContentString().IndexOf(".") >= 0 && (di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(50) 
                  || di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(0))) return false;
              Convert.ToDouble(di.getContentString(), ci);
            }
        }
        catch (Exception e)
        {
          Console.WriteLine(e.Message);
          return false;
        }
        return true;
      }
    }



    public bool check(DetailItem di, DetailItem.Types correctType, int correctSize, int dec)
    {
      // The size and type limits are checked before any parsing, so an overlong value fails
      // without being parsed; a value ending in its decimal point fails, as in the overloads
      // above.
      if (di.tip != correctType || di.getContentString().Length > correctSize || (di.getContentString().IndexOf(".") >= 0 && (di.getContentString().EndsWith(".") || di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(50) 
          || di.getContentString().Substring(di.getContentString().IndexOf(".", 0), 2).Equals(0))))
      {
        // Here EndsWith runs before Substring and short-circuits it, so a trailing point is
        // rejected without an exception.
        return false;
      }
      else
      {
        try
        {
          if (di.getContentString().Length > 0)
            if (correctType == DetailItem.Types.int_)
            {
              Convert.ToInt64(di.getContentString(), ci);
            }
            else if (correctType == DetailItem.Types.float_)
            {
              Convert.ToDouble(di.getContentString(), ci);
            }
        }
        catch (Exception e)
        {
          Console.WriteLine(e.Message);
          return false;
        }
        return true;
      }
    }



    /// <summary>
    /// Only for "float" is the value compared to its rounded form: 3.0 passes, 3.5 fails; any other
    /// type name passes untouched.
    /// </summary>
    public bool checkNoDecimals(DetailItem di, string dt)
    {
      if (dt.Equals("float")) {
        try
        {
          if (di.getContentDouble() != Math.Round(di.getContentDouble())) return false;
        }
        catch (Exception e)
        {
          // A value that getContentDouble cannot supply counts as having decimals.
          Console.WriteLine(e.Message);
          return false;
        }
      }
      return true;
    }
  } // end of class Tip_i_Golemina
} // end of namespace WindowsApplication1

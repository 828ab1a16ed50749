/*
 * Base class for the field checks. It stores which field, row and person a report concerns, plus
 * the error and hint texts, and formats them into error and hint records. Subclasses set
 * errmessage, hint and kod in their constructors and parse numbers with the shared en-US culture.
 * The three *_kontrola methods overwrite field, row, code and messages on the instance, then
 * append one error record and one hint to strings passed by ref, so the instance keeps the values
 * of the last report.
 */
using System;
using System.Globalization;

//класите со контроли
namespace WindowsApplication1
{
	public class Kontrola
	{
		protected string errmessage;
		protected string pole;
		protected string emb;
		protected string prezime;
		protected string ime;
		protected string hint;
		public string kod;
		/// <summary>
		/// 0 means the error belongs to the header; any other value is a row number and adds the
		/// person's data to the record.
		/// </summary>
		protected int red;
		/// <summary>
		/// Static, so one culture object is shared by every check instance.
		/// </summary>
		protected static CultureInfo ci= new CultureInfo("en-US");

		public Kontrola()
		{
			red=0;
		}

		/// <summary>
		/// За определен блок на контроли ги менува информативните пораки
		/// </summary>
		/// <param name="e">пораката од контролата</param>
		/// <param name="h">текстот за корисникот</param>
		public void changeMessages(string e, string h)
		{
			// Replaces the texts set by the subclass constructor for all following reports from
			// this instance.
			errmessage=e;
			hint=h;
		}

		/// <summary>
		/// Гo поставува редот за кој ќе бидат издадени контролите
		/// </summary>
		/// <param name="r">редот на осигуреникот</param>
		public void setRed(int r)
		{
			red=r;
		}

		/// <summary>
		/// Ги поставува важните променливи
		/// </summary>
		/// <param name="p">кодот на полето кое се проверува</param>
		/// <param name="k">кодот на контролата</param>
		public void setPoleiKod(string p, string k)
		{
			pole=p;
			kod=k;
		}

		/// <summary>
		/// ги поставува важните податоци на осигуреникот
		/// </summary>
		/// <param name="emb">емб-от</param>
		/// <param name="p">презимето</param>
		/// <param name="i">името</param>
		public void setEMB_P_i_I(string emb, string p, string i)
		{
			this.emb=emb;
			prezime=p;
			ime=i;
		}

		/// <summary>
		/// Генеричка функција за проверка, подкласите ја препокриваат
		/// </summary>
		/// <returns>дали проверката е валидна</returns>
		public virtual bool check()
		{
			// The base check always passes.
			return true;
		}

		/// <summary>
		/// Враќа string со податоците за грешката.
		/// </summary>
		public string error()
		{
			// Records are newline-separated lines: three (pole, kod, errmessage) at header level,
			// seven at row level, with red, emb, prezime and ime in between. Example at row 4:
			// pole, "4", kod, emb, prezime, ime, errmessage, each followed by '\n'.
			string sb;

			//console
			Console.WriteLine("Greska vo poleto "+pole+":\n"+errmessage+'\n');
			//end console

			if(red==0) //greska na nivo glava
			{
				sb=pole+'\n'+
					 kod+'\n'+
					 errmessage+'\n';
			}
			else
			{
				sb=pole+'\n'+
					 red+'\n'+
					 kod+'\n'+
					 emb+'\n'+
					 prezime+'\n'+
					 ime+'\n'+
					 errmessage+'\n';
			}
			return sb;
		}

		public string hints()
		{
			return hint+'\n';
		}


		/// <summary>
		/// проверка дали за осигуреникот има само една вредност во колоната.
		/// </summary>
		/// <param name="rb">индекс на проверката</param>
		/// <param name="pol">polе што се проверува</param>
		/// <param name="greski">struktura за запишувње на резултатите</param>
		/// <param name="hin">struktura за запишувње на резултатите</param>
		public void embg_kontrola(string rb,string pol,ref string greski,ref string hin)
		{
			pole=pol;
			// Convert.ToInt16 throws if rb is not a whole number within Int16 range, and the
			// exception leaves greski and hin unchanged.
			red=System.Convert.ToInt16(rb);
			kod="012";
			errmessage="За осигуреникот треба да има само една вредност во колоната";
			hint="Избришете една од вредностите во колоната";
			greski=greski+error();
			hin=hin+hints();
		}


		/// <summary>
		/// Контрола за колоната c - дали сумата на колоните 3.6., 3.8. и 3.24. одговара на 3.17
		/// </summary>
		/// <param name="pol">polе што се проверува</param>
		/// <param name="greski">struktura за запишувње на резултатите</param>
		/// <param name="hin">struktura за запишувње на резултатите</param>
		public void c_kontrola(int r,string pol,ref string greski,ref string hin)
		{
			pole=pol;
			// Unlike the other two methods, the row arrives as an int, so no parse can fail here.
			red=r;
			kod="050";
			errmessage="Сумата на 3.6., 3.8. и 3.24. не одговара на вредноста во 3.17";
			hint="Проверете ги вредностите во полињата";
			greski=greski+error();
			hin=hin+hints();
		}

		/// <summary>
		/// проверка дали за осигуреникот има вредност во колоната
		/// </summary>
		/// <param name="rb">индекс на проверката</param>
		/// <param name="pol">polе што се проверува</param>
		/// <param name="greski">struktura за запишувње на резултатите</param>
		/// <param name="hin">struktura za zapisuvanje na rezultatite</param>
		public void samoedna_kontrola(string rb,string pol,ref string greski,ref string hin)
		{
			// Only the bare column number is passed in; "5" becomes the field name "3.5.".
			pole="3."+pol+".";
			red=System.Convert.ToInt16(rb);
			kod="012";
			errmessage="За осигуреникот треба да има една вредност во колоната";
			hint="Додадете вредност во еден од редовите кои се однесуваат на овој осигуреник";
			greski=greski+error();
			hin=hin+hints();
		}
	}
}

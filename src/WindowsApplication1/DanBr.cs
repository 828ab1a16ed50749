/*
 * Validates a column value as one of two kinds of identification number and checks an age
 * threshold taken from the date digits in it. check first rejects anything that does not parse as
 * a 64-bit integer with the shared en-US culture. danocen_broj then chooses by the first digit:
 * below 4 it goes to mod11.licen_maticen, otherwise a weighted mod-11 check digit is computed
 * here. Every failure, including a thrown exception, ends as false.
 */
using System;

//класата за проверка на матичен и даночен број
namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for DanBr.
	/// </summary>
	public class DanBr : Kontrola
	{
		//помошни  променливи
		private int zbir;
		/// <summary>
		/// zbir, mult and i are instance fields, but they are reset at the start of every
		/// check-digit computation, so nothing carries over between calls.
		/// </summary>
		private int mult;
		private int i;

		public DanBr(string em,string h)
		{
			errmessage=em;
			hint=h;		
			kod="010";
		}

		/// <summary>
		/// проверка дали даночен или матичен број е валиден
		/// </summary>
		/// <param name="di">содржината на колоната за ЕМБГ или даночен број</param>
		/// <returns>валиден или невалиден</returns>
		public bool check(DetailItem di)
		{
			//чекирање и на матичен и на данок
			try
			{
				Convert.ToInt64(di.getContentString(),ci);
				if(danocen_broj(di.getContentString()))
					return true;
				else
					return false;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}
		
		/// <summary>
		/// проверка дали осигуреникот, според датумот на раѓање од матичниот број, е постар од 15 год.
		/// </summary>
		/// <param name="di">содржината на колоната за ЕМБГ или даночен број</param>
		/// <param name="mesec">1-12</param>
		/// <param name="godina">годината</param>
		/// <returns>валиден или невалиден</returns>		
		public bool checkStarost(DetailItem di, string mesec, string godina)
		{
			try
			{
				// Only the first seven characters are used: day (0-1), month (2-3) and three year
				// digits (4-6). Shorter content throws and gives false.
				string em=di.getContentString().Substring(0,7);
				Int32 n;
				// Example: "0101995" has '9' at index 4, so n is 1000 and the year is 1000+995 =
				// 1995.
				if(em[4]<'8')//2000
					n=2000;
				else
					n=1000;

				DateTime EMBG = new DateTime(n+Convert.ToInt16(em.Substring(4,3),ci),Convert.ToInt16(em.Substring(2,2),ci),Convert.ToInt16(em.Substring(0,2),ci));
				DateTime B = new DateTime(Convert.ToInt16(godina,ci),Convert.ToInt16(mesec,ci),1);
				// The threshold is the birth date plus 15 years plus one day, compared with the
				// first day of the given month: birth 1995-01-01 gives 2010-01-02, so month 1 of
				// 2010 returns false and month 2 returns true.
				EMBG=EMBG.AddYears(15);
				EMBG=EMBG.AddDays(1);
				if(B.CompareTo(EMBG)<0)
					return false;
				else
					return true;			
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Алгоритамот за проверка дали матичен или даночен број е валиден
		/// </summary>
		/// <param name="s">матичен или данчен број</param>
		/// <returns>валиден или невалиден</returns>
		private bool danocen_broj(String s)
		{
			Int32 len=s.Length;

			// Fixed values are matched before any digit check, and "0000000" is accepted only at
			// length 7.
			if((len==7)&&(s.Equals("0000000")))
				return true;
			else
				if(s.Equals("8888888888888"))
					return true;
				else
					if(s.Equals("9999999999999"))
						return false;
					else
						if(Convert.ToInt16(s.Substring(0,1),ci)<4)
						{//матичен број
							mod11 mk= new mod11("","");
							if(mk.licen_maticen(s))
								return true;
							else
								return false;//невалиден матичен
						}
						else
						{//даночен број
							zbir=0;
							mult=7;
							i=0;
							// Weights 7,6,5,4,3,2 repeat over every digit except the last. Example
							// "4000005": 4*7 = 28, 28 % 11 = 6, 11-6 = 5, which matches the last
							// digit.
							while(i<len-1)
							{
								zbir+=Convert.ToInt16(s.Substring(i,1),ci)*mult;
								mult--;
								if(mult<2)//бидејќи се множи само со 7-2
									mult=7;
								i++;
							}
							// A remainder of 0 or 1 gives 11 or 10, and both map to check digit 0.
							zbir = 11 - zbir % 11;
							if(zbir==11 || zbir==10)
								zbir=0;
							
							if(zbir!=Convert.ToInt16(s.Substring(len-1,1),ci))
								return false;//danok greška
							else
								return true;//validen danok
						}
		}
	}
}

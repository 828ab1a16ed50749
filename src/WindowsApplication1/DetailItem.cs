/*
 * Holds one field value as text together with cached int and double forms, and keeps them in step
 * according to its type. Values come in through the constructors, setContent, or KreirajOdFile,
 * which reads one ';'-terminated field from a line and returns the rest so calls can be chained.
 * type reparses the current text under a new type, so_nuli turns on leading-zero padding, and
 * izlez writes the field back out followed by ';'. Float text carries group separators, but izlez
 * writes it without them.
 */
using System;
using System.Globalization;

//основна единица за податоците од едно поле
namespace WindowsApplication1
{
	public class DetailItem
	{
		public Types	tip;
		/// <summary>
		/// len is the text length at creation, or the padded width once so_nuli has been called.
		/// </summary>
		public int index,len;
		string content="";
		private CultureInfo culture;
		
		/// <summary>
		/// Caches refreshed by setContent and type; for int fields c_double mirrors c_int.
		/// </summary>
		int c_int=0;
		double c_double=0;
		/// <summary>
		/// Once so_nuli sets this, every later int assignment and every izlez pads content with
		/// leading zeros up to len.
		/// </summary>
		bool nuli=false;

		public enum Types
		{
			string_,
			int_,
			float_            
		};

		/// <summary>
		/// Leaves tip at its default string_ and content empty.
		/// </summary>
		public DetailItem(CultureInfo c)
		{
			culture=c;
		}

		public DetailItem(int i, Types t, string c, CultureInfo cl)
		{
			index=i;
			tip=t;
			len=c.Length;

			culture=cl;

			setContent(c);
		}

		public DetailItem(int i,string dt, string c, CultureInfo cl)
		{
			index=i;
			culture=cl;

			// len records the raw text length before setContent may reformat it; with an en-US
			// culture a float "5" becomes "5.00".
			len=c.Length;
			// Any type name other than "int" or "float" produces a string field.
			if (dt.Equals("int"))
				tip = Types.int_;
			else
				if (dt.Equals("float"))
					tip = Types.float_;
				else
					tip = Types.string_;

			setContent(c);
		}
	
		public string KreirajOdFile(int i, Types t, string c)
		{
			index=i;			
			tip=t;
			
			// Expects c to contain a ';': pol[0] is this field, trimmed, and pol[1] is the rest,
			// returned for the next field. Example: "12 ;34;" gives content "12" and returns
			// "34;".
			string []pol= c.Split(new char[] {';'},2);//зема до ';', остатокот се враќа
			content=pol[0].Trim();
			len=content.Length;
			setContent(content);
			return pol[1];
		}
		
		public string KreirajOdFile(int i, string dt, string c)
		{
			index=i;
			if (dt.Equals("int"))
				tip = Types.int_;
			else
				if (dt.Equals("float"))
					tip = Types.float_;
				else
					tip = Types.string_;
			
			string []pol= c.Split(new char[] {';'},2);//зема до ';', остатокот се враќа
			content=pol[0].Trim();
			len=content.Length;
			setContent(content);
			return pol[1];
		}

		public void so_nuli(int l)
		{//да ги надополнува вредностите со нули до определена должина (за матичен и МБГ)
			// Zero or negative widths leave padding off. Example: content "123" with l = 5 becomes
			// "00123"; empty content stays empty.
			if(l>0)
			{
				nuli=true;
				len=l;
				if(nuli)
					if(content.Length>0)
						while(content.Length<len)
							content="0"+content;
			}

		}

		public void type(Types t)
		{
			try
			{
				tip=t;
				// Reparsing normalises the text, so "007" becomes 7 and then "7", and padding
				// restores the zeros if so_nuli was called. If parsing throws, tip has already
				// changed but content and the caches keep their old values.
				if (tip == Types.int_)
				{
					if(content.Length>0) // до колку нема содржина не може да се изврши конверзијата
					{
						c_int = Convert.ToInt32(content,culture);
						content = c_int.ToString(culture);
						c_double=c_int;
					}
					else
					{
						c_int=0;
						c_double=c_int;
					}
						if(nuli)
							if(content.Length>0)
								while(content.Length<len)
									content="0"+content;
				}
				else
					if (tip == Types.float_)
					{
						if(content.Length>0)
							{
								c_double= Convert.ToDouble(content,culture);
								content = c_double.ToString("#,##0.00",culture);
							}
						else
							c_double=0;
					}
				}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);//formatot ne e soodveten
			}
		}

		public void type(string t)
		{
			try
			{
				// Unlike the constructor, a name other than "int" or "float" changes nothing here,
				// not even tip.
				if (t.Equals("int"))
				{
					tip = Types.int_;
					if(content.Length>0) // до колку нема содржина не може да се изврши конверзијата
					{
						c_int = Convert.ToInt32(content,culture);
						content = c_int.ToString(culture);
						c_double=c_int;
					}
					else
					{
						c_int=0;
						c_double=c_int;
					}
					if(nuli)
						if(content.Length>0)
							while(content.Length<len)
								content="0"+content;
				}
				else
					if (t.Equals("float"))
				{
					tip = Types.float_;
					if(content.Length>0)
					{
						c_double= Convert.ToDouble(content,culture);
						content = c_double.ToString("#,##0.00",culture);
					}
					else
						c_double=0;
				}
			
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);//formatot ne e soodveten
			}
		}

		public int getContentInt()
		{
			if(content.Length>0)
			{
				// Parses content again on every call with the current culture instead of using the
				// cache, so padded text such as "00123" yields 123.
				c_int = Convert.ToInt32(content);
				return c_int;
			}
			else
				return 0;
		}


		public double getContentDouble()
		{
			if(content.Length>0)
			{
				return c_double;
			}
			else
				return 0;
		}

		public string getContentString()
		{
			return content;
		}
		
		public void setContent(string c)
		{
			try
			{
				content = c;
				if (tip == Types.int_)
				{
					// The int parse here uses the current culture, while the float parse below
					// uses the field's own culture.
					if(content.Length>0)
						c_int = Convert.ToInt32(content);
					else
						c_int=0;
					if(nuli)
						if(content.Length>0)
							while(content.Length<len)
								content="0"+content;
					c_double=c_int;
				}
				else
					if (tip == Types.float_)
				{
					if(content.Length>0)
						c_double= Convert.ToDouble(content,culture);
					else
						c_double=0;
					// The text is reformatted even when it was empty, so empty float content
					// becomes a formatted zero.
					content = c_double.ToString("#,##0.00",culture);
				}
			
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				// a text that is not a number keeps no value of the earlier content
				c_int=0;
				c_double=0;
			}
		}

		public void setContent(int i)
		{
			c_int=i;
			content=c_int.ToString(culture);
			
			if(nuli)
				if(content.Length>0)
					while(content.Length<len)
						content="0"+content;
			
			c_double=i;
		}

		public void setContent(double d)
		{
			c_double=d;
			content=c_double.ToString("#,##0.00",culture);
		}

		public string izlez()
		{
			// Floats are written with "#0.00", without the group separators kept in content:
			// 1234.5 is held as "1,234.50" under en-US but written as "1234.50;". Empty content
			// falls through to the else branch and writes just ";".
			if ((tip == Types.float_)&&(content.Length>0))
				return c_double.ToString("#0.00",culture) + ";";
			else
			{
				if(nuli)
					if(content.Length>0)
						while(content.Length<len)
							content="0"+content;
			
				return content + ";";
			}
		}
	}
}

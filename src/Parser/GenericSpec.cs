/*
 * Parses declaration text into parts. GenericSpec splits a generic parameter list into name and
 * constraint pairs. Token's helpers cut off "//" comments and anything from "{" onward, and split
 * a declaration into name, type, parenthesized value and bracketed count. Container walks a dotted
 * path through nested Namespace entries, creating any level that is missing.
 */
namespace Parser
{

  public struct GenericSpec
	{
		public string Name;
		public string Constraint;

		public static System.Collections.ArrayList ReturnFromSpec( string cosa )
		{
			string[]		args;
			string			temp;
			string			nombre;
			string			param;
			int				pos1;
			int				pos2;
			string			res;

			System.Collections.ArrayList lista = new System.Collections.ArrayList();

			// Strips angle brackets and spaces from both ends, so "<T, U>" becomes "T, U".
			cosa = cosa.Trim( new char[] {'<', '>', ' '} );

			args = new string[0];
			// Commas inside a parenthesized constraint list separate constraints, not parameters.
			if (cosa.IndexOf(",") != -1) args	= System.Text.RegularExpressions.Regex.Split( cosa, @",(?![^(]*\))" );
			else args = new string[1] {cosa};

			// Gives each parameter without parentheses a positional name "!0", "!1" in list order.
			int count = 0;
			foreach ( string text in args )
			{
				// init
				text.Trim();
				param = "";

				// .ctor
				if ( text.IndexOf(".ctor") != -1 )
				{
					param = ".ctor";
					text.Replace(".ctor",	"");
				}

				// parametros
				pos1 = text.IndexOf("(");
				pos2 = text.IndexOf(")");
				
				// Without "(", the whole piece becomes the constraint; for example, the second
				// piece " U" yields Name "!1" and Constraint "U".
				if ( pos1 == -1 )
				{
					param		= text;
					nombre		= "!" + count.ToString();
				}
				else
				{
					// The text between the first "(" and ")" becomes the constraint, and the text
					// after ")" is the name; for example, "(class A)T" gives Constraint "class A"
					// and Name "T".
					res			= text.Substring( pos1 + 1, pos2 - pos1 - 1 );
					param		= param + " " + res;
					nombre		= text.Substring( pos2 + 1 );
					nombre		= nombre.Trim( new char[] {'<', '>', ' '} );
				}

				// cargar
				GenericSpec data = new GenericSpec();
				data.Name		=	nombre.Trim( new char[] {'<', '>', ' '} );
				data.Constraint =	param.Trim( new char[] {'<', '>', ' '} );
				
				lista.Add( data );
				
				count++;
			}

			return lista;
		}

	}

	public abstract class Token
	{
		/// <summary>
		/// Builds a new array on every read.
		/// </summary>
		public char[] Invalid
		{
			get
			{
				return new char[]{'{','}','\n','\r','\t','\b',' '};
			}
		}

		public string Name;
		public int StartLine;
		public int EndLine;
		
		public abstract void Fill(string text, int initLine);

		/// <summary>
		/// Keeps only the text before the first "//", trims whitespace and renames ".thunk" to
		/// ".closure".
		/// </summary>
		public string NoComments(string text)
		{
			int cutpos = text.IndexOf("//");
			if(cutpos>-1)
			{
				string cuted = text.Substring(0,cutpos);
				return cuted.Trim(new char[] {'\n','\r','\t','\b',' '}).Replace(".thunk", ".closure");
			}
			else return text.Trim(new char[] {'\n','\r','\t','\b',' '}).Replace(".thunk", ".closure");
		}

		/// <summary>
		/// Keeps only the text before the first "{".
		/// </summary>
		public string NoCorchetes(string text)
		{
			int cutpos = text.IndexOf("{");
			if(cutpos>-1)
			{
				string cuted = text.Substring(0,cutpos);
				return cuted.Trim(new char[] {'\n','\r','\t','\b',' '});
			}
			else return text.Trim(new char[] {'\n','\r','\t','\b',' '});
		}
		public string [] UnComment(string text )
		{
			string[] lines = text.Split(new char[] {'\n'});
			for(int i = 0; i<lines.Length; i++)
			{
					lines[i] = NoComments(lines[i]);
			}
			return lines;
		}

		public Data GetDataFromString(string text)
		{
			Data d = new Data();
			try
			{
				// Drops the first six characters; what remains may carry a "name =" prefix.
				text = text.Substring(6);
				string storage;
				if(text.IndexOf("=")>-1)
				{
					int indx = text.IndexOf("=");
					string name;
					name = text.Substring(0,indx);
					d.Name = name.Trim(Invalid);
					storage = text.Substring(indx+1);
				}
				else
				{
					d.Name = null;
					storage = text;
				}
				// For example, " x = int32(5)" gives Name "x", Type "int32" and Value "5"; a "[4]"
				// part would set Count to "4".
				int lprop1 = storage.IndexOf("(");
				int rprop1 = storage.IndexOf(")");
				int lprop2 = storage.IndexOf("[");
				int rprop2  = storage.IndexOf("]");

				string type = "";
				if(lprop1!=-1)
				{
					type = storage.Substring(0,lprop1).Trim(Invalid);
				}
				else if(lprop2!=-1)
				{
					type = storage.Substring(0,lprop2).Trim(Invalid);
				}
				// With neither "(" nor "[", the whole remainder is the type.
				if(lprop1==-1 && lprop2==-1)
				{
					type = storage;
				}
				
				string value;
				if(lprop1!=-1 && rprop1!=-1)
				{
					value = storage.Substring(lprop1+1,rprop1-lprop1-1);
				}
				else value = null;

				string count;
				if(lprop2!=-1 && rprop2!=-1)
				{
					count = storage.Substring(lprop2+1,rprop2-lprop2-1);
				}
				else count = null;

				if(type!=null)
				{
					d.Type = type.Trim(Invalid);
				}
				
				if(value!=null)
				{
					d.Value = value.Trim(Invalid);
				}
			
				if(count!=null)
				{
					d.Count = count.Trim(Invalid);
				}
			}
			catch
			{
				
			}
			// Also reached after an exception; fields set before it remain, so text shorter than
			// six characters returns an unfilled Data.
			return d;
		}
	}

	public abstract class Container:Token
	{
		public System.Collections.ArrayList Namespaces = new System.Collections.ArrayList();

		/// <summary>
		/// Recursively picks or creates a child Namespace for each segment before the last dot, and
		/// returns the container that holds the final segment. For example, "A.B.C" ensures A and
		/// A.B exist, then returns B.
		/// </summary>
		public Container ReturnRealNamespace(string text, Container cont)
		{
			if(text.IndexOf(".")==-1) return cont;
			int index = text.IndexOf(".");
			string name = text.Substring(0,index);
			bool exist = false;
			
			Namespace search  = new Namespace();
			// If several children share the name, the last match is used.
			foreach(Namespace n in cont.Namespaces)
			{
				if(n.Name==name)
				{
					exist = true;
					search = n;
				}
			}
			if(!exist) 
			{
				search  = new Namespace();
				search.Name = name;
				cont.Namespaces.Add(search);
			}

			return ReturnRealNamespace(text.Substring(index+1), search);
		}

	}
}

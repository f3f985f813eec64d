/*
 * Parses IL assembler source text into a tree of tokens. Class.Fill walks the text line by line
 * and dispatches on the first word: .data, .class, .method, .closure, .classunion, .field, .event
 * or .property. For each match it finds the block's brace range, strips attribute keywords from
 * the declaration, and records names, types, signatures and line ranges. Nested classes, methods,
 * closures and class unions are then filled recursively with their body text and an absolute line
 * offset, so every StartLine/EndLine counts from the start of the whole text. Closures and class
 * unions are recognized only when IntelliSense.ILXSupport is on. Many parse failures are swallowed
 * by empty catch blocks, so malformed input gives partly filled or missing tokens.
 */
using System;
using ILIDE;

namespace Parser
{
	/// <summary>
	/// A class-like IL declaration (class, interface, value type, enum or delegate, per Type)
	/// together with its parsed children, one list per directive kind in source order.
	/// </summary>
	public class Class : Token
	{
		/// <summary>
		/// Nested Class tokens from .class blocks; a later block with the same Name replaces the
		/// earlier entry and moves it to the end of the list.
		/// </summary>
		public System.Collections.ArrayList Classes=new System.Collections.ArrayList();
		public System.Collections.ArrayList Methods=new System.Collections.ArrayList();
		public System.Collections.ArrayList Fields=new System.Collections.ArrayList();
		/// <summary>
		/// Data tokens built by GetDataFromString, one per .data line.
		/// </summary>
		public System.Collections.ArrayList Datas=new System.Collections.ArrayList();
		public System.Collections.ArrayList Events=new System.Collections.ArrayList();
		public System.Collections.ArrayList Properties=new System.Collections.ArrayList();
		/// <summary>
		/// Generic parameter specs taken from the &lt;...&gt; part of the declared name; Fill does
		/// not clear this list.
		/// </summary>
		public System.Collections.ArrayList Generics=new System.Collections.ArrayList();
		public System.Collections.ArrayList Closures=new System.Collections.ArrayList();
		public System.Collections.ArrayList Classunions=new System.Collections.ArrayList();
		/// <summary>
		/// Set first from the interface, value or enum keywords, then overridden by the extends
		/// text (ValueType, Enum, Delegate or MulticastDelegate); nested classes start as Object.
		/// </summary>
		public ClassTypes Type;
		/// <summary>
		/// Initialized to empty, but a nested class starts with null. Interfaces reset it to empty,
		/// and value types and enums get the matching mscorlib base unless an explicit extends
		/// clause replaces it.
		/// </summary>
		public string Extends="";
		public string Implements="";

		/* 
		 * In this function, the class parses his children from the string parameter
		 */
		public override void Fill(string text, int initLine)
		{
			// Each call rebuilds the child lists from scratch. initLine is the absolute line
			// number of the first line of text, so every recorded line is i+initLine.
			this.Datas.Clear();
			this.Classes.Clear();
			this.Methods.Clear();
			this.Fields.Clear();
			this.Events.Clear();
			this.Properties.Clear();
			this.Closures.Clear();
			this.Classunions.Clear();
			// Only '\n' splits lines, so a trailing '\r' stays on each array entry and is carried
			// into the body text handed to children.
			string[] lines=text.Split(new char[]{'\n'});

			// recorremos todas las lineas
			for(int i=0;i<lines.Length;i++)
			{
				// The directive must be the first space-separated word; a line starting with any
				// other word, such as a lone '}', matches no branch and is passed over.
				string line=lines[i].Trim(Invalid);
				
				// split de los tokens que aparecen en la linea
				string[] words=line.Split(new char[]{' '});

				//Data
				if(words[0]==".data")
				{
					// A .data directive occupies a single line, so its start and end are the same
					// absolute line.
					Data d=GetDataFromString(line);
					d.EndLine=d.StartLine=i+initLine;
					this.Datas.Add(d);
				}
				
				// clase contenida 
				else if(words[0]==".class")
				{
					try
					{
						// creamos el objeto y buscamos sus limites
						Class nestedClass=new Class();
						// Nested declarations start as a plain Object with null base and interface
						// text; the keywords and clauses parsed below refine these.
						nestedClass.Type=ClassTypes.Object;
						nestedClass.Extends=null;
						nestedClass.Implements=null;
						int firstIndex=i;
						int startLine=0;
						int endLine=0;
						// corch starts at 1. Each line holding a '{' adds one and each holding a
						// '}' subtracts one, so depth is counted per line: a line with two '{'
						// counts once, and a line with both braces nets zero.
						int corch=1;
						try
						{
							if(line.IndexOf("{")>-1) // encontro la llave de inicio
							{
								startLine=i;
							}
							else // no encontro la llave de inicio, la busca en siguientes lineas
							{
								// When the brace is not on the directive line, i moves forward to
								// the first line that has one; if no line does, indexing past the
								// end throws, and the catch leaves startLine and endLine at 0.
								while(lines[i].IndexOf("{")==-1)
								{
									i++;
								}
								startLine=i;
							}

							do
							{
								if(lines[i].IndexOf("{")>-1)
								{
									corch++;
								}
								if(lines[i].IndexOf("}")>-1)
								{
									corch--;
								}
								if(corch>=1)
								{
									i++;
								}
							}
							// mientras el corchete esta contado
							while(corch>1);
							// endLine is therefore one past the closing-brace line and serves as
							// the exclusive bound of the body loop below.
							endLine=i;
							// lo devolvemos uno para que 2 clases seguidas sean detectadas correctamente
							if(startLine!=endLine)
							{
								// Stepping back puts i on the closing-brace line, so the outer
								// loop's i++ resumes right after the block, and a class that
								// follows at once is still seen.
								i--;
							}
						}
						catch{}

						// The declaration is every line from the directive up to the brace line,
						// joined with single spaces, so clauses split across lines are parsed
						// together.
						string declaration="";
						for(int j=firstIndex;j<=startLine;j++)
						{
							declaration=declaration+lines[j].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
						}
						
						line=NoCorchetes(declaration).Trim(new char[]{'\n','\r','\t','\b',' '});

						// split de los tokens que aparecen en la linea
						string[] words2=line.Split(new char[]{' '});

						System.Collections.ArrayList linewords=new System.Collections.ArrayList(words2);
						System.Collections.ArrayList removeWords=new System.Collections.ArrayList();
						foreach(string s in linewords)
						{
							// Access, layout, string-format and other attribute keywords carry no
							// naming information and are dropped, leaving the name and the
							// extends/implements clauses.
							if(s=="private" || s=="public" || s=="nested" || s=="family" || s=="assembly" || s=="famandassem" || s=="famorassem" || s=="auto" || s=="sequential" || s=="explicit" || s=="abstract" || s=="sealed" || s=="specialname" || s=="import" || s=="serializable" || s=="beforefieldinit" || s=="ansi" || s=="unicode" || s=="autochar" || s=="rtspecialname" || s==".class" || s=="modreq" || s=="modopt" || s=="pinned")
							{
								removeWords.Add(s);
							}
							// interface, value and enum are removed here but also fix Type and a
							// default base; an explicit extends clause parsed later replaces that
							// base.
							if(s=="interface")
							{
								removeWords.Add(s);
								nestedClass.Type=ClassTypes.Interface;
								nestedClass.Extends="";
							}
							if(s=="value")
							{
								removeWords.Add(s);
								nestedClass.Type=ClassTypes.ValueType;
								nestedClass.Extends="[mscorlib]System.ValueType";
							}
							if(s=="enum")
							{
								removeWords.Add(s);
								nestedClass.Type=ClassTypes.Enum;
								nestedClass.Extends="[mscorlib]System.Enum";
							}
						}

						// Removal runs after the scan because changing an ArrayList while a
						// foreach walks it throws; each entry in removeWords deletes one matching
						// word.
						foreach(string s in removeWords)
						{
							linewords.Remove(s);
						}
						string fixedLine="";
						foreach(string s in linewords)
						{
							fixedLine=fixedLine+s+" ";
						}
						// Example 'Foo extends Bar implements IBaz ' gives extStart 4 and
						// implStart 16. Name is Substring(0,3)='Foo'. Extends skips 'extends ' (8
						// chars) and takes 16-4-9=3 chars, 'Bar'. Implements starts 11 chars after
						// implStart, giving 'IBaz'.
						if(fixedLine.IndexOf("extends")>-1 && fixedLine.IndexOf("implements")>-1)
						{
							int extStart=fixedLine.IndexOf("extends");
							int implStart=fixedLine.IndexOf("implements");
							nestedClass.Name=fixedLine.Substring(0,extStart-1).Trim(Invalid);
							nestedClass.Extends=fixedLine.Substring(extStart+8,implStart-extStart-9).Trim(Invalid);
							nestedClass.Implements=fixedLine.Substring(implStart+11).Trim(Invalid);
						}
						else if(fixedLine.IndexOf("extends")>-1)
						{
							int extStart=fixedLine.IndexOf("extends");
							nestedClass.Name=fixedLine.Substring(0,extStart-1).Trim(Invalid);
							nestedClass.Extends=fixedLine.Substring(extStart+8).Trim(Invalid);
						}
						else if(fixedLine.IndexOf("implements")>-1)
						{
							int implStart=fixedLine.IndexOf("implements");
							nestedClass.Name=fixedLine.Substring(0,implStart-1).Trim(Invalid);
							nestedClass.Implements=fixedLine.Substring(implStart+11).Trim(Invalid);
						}
						else if(fixedLine.IndexOf("{")>-1)
						{
							int lastSpace=fixedLine.IndexOf("{");
							// The length stops one character before '{', dropping the space in
							// front of it; a '{' at position 0 gives length -1, and the outer
							// catch then discards the whole nested class.
							nestedClass.Name=fixedLine.Substring(0,lastSpace-1).Trim(Invalid); // te come el corchete
						}
						else
						{
							nestedClass.Name=fixedLine.Trim(Invalid);
						}
								
						// The base type wins over keywords: a class extending System.ValueType,
						// System.Enum, System.Delegate or System.MulticastDelegate gets the
						// matching Type even without the value or enum keyword.
						if(nestedClass.Extends=="[mscorlib]System.ValueType")
						{
							nestedClass.Type=ClassTypes.ValueType;
						}
						if(nestedClass.Extends=="[mscorlib]System.Enum")
						{
							nestedClass.Type=ClassTypes.Enum;
						}
						if(nestedClass.Extends=="[mscorlib]System.Delegate" || nestedClass.Extends=="[mscorlib]System.MulticastDelegate" )
						{
							nestedClass.Type=ClassTypes.Delegate;
						}

						// If a class with this name was already collected, that entry is removed,
						// so the block seen last is the one kept.
						Class old=null;
						foreach(Class c in Classes)
						{
							if(c.Name==nestedClass.Name)
							{
								old=c;
							}
						}
						if(old!=null)
						{
							Classes.Remove(old);
						}
						try
						{
							string codeParse="";
							// When the two bounds coincide the body is lines[i] alone; otherwise
							// lines startLine to endLine-1 are joined with '\r\n', which includes
							// the closing-brace line.
							if(startLine==endLine)
							{
								codeParse=lines[i];
							}
							else
							{
								for(int l=startLine;l<endLine;l++)
								{
									codeParse=codeParse+lines[l]+"\r\n";
								}
							}
							// Only the text between the first '{' and the last '}' is passed down,
							// so the recursive Fill sees just the members; in the example above
							// that is the '.field int32 x' line.
							int A=codeParse.IndexOf("{");
							int Z=codeParse.LastIndexOf("}");
							codeParse=codeParse.Substring(A+1,Z-A-1);
							nestedClass.StartLine=startLine+initLine;
							nestedClass.EndLine=endLine+initLine;
							// The child gets startLine+initLine as its base because its body
							// string begins on the brace line, which keeps its members' line
							// numbers absolute.
							nestedClass.Fill(codeParse,startLine+initLine);
						}
						catch{}
						// Reached even when body extraction or the recursive Fill threw, so the
						// class is still added with whatever had been parsed.
						string name=nestedClass.Name;
						// Example: 'List<T>' yields spec1 '<T>', which GenericSpec.ReturnFromSpec
						// turns into the Generics list, and Name becomes 'List'; only the first
						// '<' and the first '>' are used.
						if(name.IndexOf("<")!=-1 && name.IndexOf(">")!=-1)
						{
							int pos1=0;
							int pos2=0;
							pos1=name.IndexOf("<");
							pos2=name.IndexOf(">");
							string spec1=name.Substring(pos1,pos2-pos1+1);
							nestedClass.Generics=GenericSpec.ReturnFromSpec(spec1);
							nestedClass.Name=nestedClass.Name.Replace(spec1,"").Trim();
						}
						this.Classes.Add(nestedClass);
					}
					catch{}
				}
				
				// metodo
				else if(words[0]==".method")
				{
					string codeParse="";
					// isMarshall is true while skipping the words of a pinvokeimpl, marshal,
					// modopt or modreq group, which may span several words until one contains ')'.
					bool isMarshall=false;

					// creamos el object metodo y definimos parametros de inicio
					Method met=new Method();
					// The brace search is the same as for nested classes: afterwards i sits on the
					// closing-brace line and endLine is one past it.
					int firstIndex=i;
					int startLine=0;
					int endLine=0;
					int corch=1;
					try
					{
						// buscamos los corchetes para detectar el codigo
						if(line.IndexOf("{")>-1)
						{
							startLine=i;
						}
						else
						{
							while(lines[i].IndexOf("{")==-1)
							{
								i++;
							}
							startLine=i;
						}
						do
						{
							if(lines[i].IndexOf("{")>-1)
							{
								corch++;
							}
							if(lines[i].IndexOf("}")>-1)
							{
								corch--;
							}
							if(corch>=1)
							{
								i++;
							}
						}
						while(corch>1);
						endLine=i;
						// lo devolvemos una linea para que no quede si detectar el siguiente
						if(startLine != endLine)
						{
							i--;
						}

						// obtenemos el codigo
						if(startLine==endLine)
						{
							codeParse=lines[i];
						}
						else
						{
							for(int j=startLine;j<endLine;j++)
							{
								codeParse=codeParse+lines[j]+"\r\n";
							}
						}
						// codeParse keeps only what lies between the first '{' and the last '}',
						// and that text becomes the input of Method.Fill.
						int A=codeParse.IndexOf("{");
						int Z=codeParse.LastIndexOf("}");
						codeParse=codeParse.Substring(A+1,Z-A-1);
					}	
					catch{}

					// obtenemos la declaracion del metodo
					string declaration="";
					for(int j=firstIndex;j<=startLine;j++)
					{
						declaration=declaration+lines[j].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
					}
					
					line=NoCorchetes(declaration).Trim(new char[]{'\n','\r','\t','\b',' '});

					// split de los tokens que aparecen en la linea
					string[] words2=line.Split(new char[]{' '});
					
					// obtenemos el tipo de retorno + el nombre + los parametros
					System.Collections.ArrayList linewords=new System.Collections.ArrayList(words2);
					System.Collections.ArrayList removeWords=new System.Collections.ArrayList();
					for(int w=0;w<linewords.Count;w++)
					{
						string s = ((string)linewords[w]).Trim(Invalid);
						if(isMarshall) // si estamos con un marshal, es eso y nada mas lo prepara para el parsing
						{
							removeWords.Add(s);
							if(s.IndexOf(")")>-1)
							{
								isMarshall=false;
							}
						}
						else // si no estamos en un marshall
						{
							// A group that opens and closes within one word, such as
							// 'marshal(int32)', is removed without entering the skip state.
							if(s.IndexOf("pinvokeimpl")>-1 || s.IndexOf("marshal")>-1 || s.IndexOf("modopt")>-1 || s.IndexOf("modreq")>-1) // si empieza un marshall...
							{
								removeWords.Add(s);
								isMarshall=true;
								if(s.IndexOf(")")>-1) //si termin el marshall en la misma línea
								{
									isMarshall=false;
								}
							}
							if(s=="privatescope" || s=="private" || s=="famandassem" || s=="family" || s=="assembly" || s=="famorassem" || s=="public" || s=="static" || s=="final" || s=="virtual" || s=="hidebysig" || s=="newslot" || s=="abstract" || s=="specialname" || s=="reqsecobj" || s=="cil" || s=="native" || s=="optil" || s=="runtime" || s=="managed" || s=="unmanaged" || s=="forwardref" || s=="preservesig" || s=="internalcall" || s=="synchronized" || s=="noinlining" || s=="instance" || s=="cdecl" || s=="fastcall" || s=="stdcall" || s=="thiscall" || s=="vararg" || s==".method" || s=="pinned" || s=="explicit" || s=="rtspecialname")
							{
								removeWords.Add(s);
							}
						}
					}

					foreach(string s in removeWords)
					{
						linewords.Remove(s);
					}
					string fixedLine="";
					foreach(string s in linewords)
					{
						fixedLine=fixedLine+s+" ";
					}
					try
					{
						// Generic method parameters are recognized only when the text before the
						// last '(' ends with '>'. Example 'void Map<T> (T x) ' gives tmp 'void
						// Map<T>' and spec1 '<T>'; spec1 is cut from fixedLine so the name search
						// below does not see it.
						if(fixedLine.IndexOf("<")!=-1 && fixedLine.IndexOf(">")!=-1)
						{
							string tmp=fixedLine.Substring(0,fixedLine.LastIndexOf("(")).Trim();
							if(tmp[tmp.Length-1]=='>')
							{
								int pos1=tmp.LastIndexOf("<");
								int pos2=tmp.LastIndexOf(">");
								string spec1=tmp.Substring(pos1,pos2-pos1+1);
								fixedLine=fixedLine.Replace(spec1,"");
								met.Generics=GenericSpec.ReturnFromSpec(spec1);
							}
						}
						
						int index=fixedLine.IndexOf("(");
						int index2=0;
						int i2=index;

						int extra1=0;
						// Example 'int32 Add (int32 a) ': '(' is at 10 with one space before it,
						// so extra1 becomes 2 and the backward scan starts at 8 ('d') and stops at
						// the space at 5, giving Name 'Add' and ReturnType 'int32'. Without the
						// extra increment the scan would stop on the space next to '(' and the
						// name would be empty.
						while(fixedLine[i2-1]==' ')
						{
							extra1++;
							i2--;
						}
						if(extra1>0)
							extra1++;

						// If no space is found before the name, index2 stays 0, so the whole
						// prefix becomes the name and ReturnType is empty.
						for(int i3=index-extra1;i3>0;i3--)
						{
							if(fixedLine[i3]==' ')
							{
								index2=i3;
								break;
							}
						}
						met.Name=fixedLine.Substring(index2,index-index2).Trim(Invalid);
						met.ReturnType=fixedLine.Substring(0,index2).Trim(Invalid);
						
						// The parameter signature is the raw text between the first '(' and the
						// first ')'.
						index=fixedLine.IndexOf("(");
						index2=fixedLine.IndexOf(")");
						met.ParamSignature=fixedLine.Substring(index+1,index2-index-1).Trim(Invalid);

						met.StartLine=startLine+initLine;
						met.EndLine=endLine+initLine;
						met.Fill(codeParse,startLine+initLine);
					}
					catch{}
					// The method is added even when declaration parsing threw, in which case the
					// members set after the failing step are left unset.
					this.Methods.Add(met);
				}
					
				// closure
				else if(words[0]==".closure")
				{
					// Closures are recognized only with ILX support on; otherwise i is not moved
					// past the block, and its lines are examined by the outer loop like any
					// others.
					if(IntelliSense.ILXSupport)
					{
						string codeParse="";
						bool isMarshall2=false;

						// creamos el object closure y definimos parametros de inicio
						Closure met=new Closure();
						// Brace search and body extraction are the same as for .method.
						int firstIndex=i;
						int startLine=0;
						int endLine=0;
						int corch=1;
						try
						{
							// buscamos los corchetes para detectar el codigo
							if(line.IndexOf("{")>-1)
							{
								startLine=i;
							}
							else
							{
								while(lines[i].IndexOf("{")==-1)
								{
									i++;
								}
								startLine=i;
							}
							do
							{
								if(lines[i].IndexOf("{")>-1)
								{
									corch++;
								}
								if(lines[i].IndexOf("}")>-1)
								{
									corch--;
								}
								if(corch>=1)
								{
									i++;
								}
							}
							while(corch>1);
							endLine=i;
							// lo devolvemos una linea para que no quede si detectar el siguiente
							if(startLine != endLine)
							{
								i--;
							}

							// obtenemos el codigo
							if(startLine==endLine)
							{
								codeParse=lines[i];
							}
							else
							{
								for(int j=startLine;j<endLine;j++)
								{
									codeParse=codeParse+lines[j]+"\r\n";
								}
							}
							int A=codeParse.IndexOf("{");
							int Z=codeParse.LastIndexOf("}");
							codeParse=codeParse.Substring(A+1,Z-A-1);
						}	
						catch{}

						// obtenemos la declaracion del closure
						string declaration="";
						for(int j=firstIndex;j<=startLine;j++)
						{
							declaration=declaration+lines[j].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
						}
						
						line=NoCorchetes(declaration).Trim(new char[]{'\n','\r','\t','\b',' '});

						// split de los tokens que aparecen en la linea
						string[] words2=line.Split(new char[]{' '});
						
						// obtenemos el tipo de retorno + el nombre + los parametros
						System.Collections.ArrayList linewords=new System.Collections.ArrayList(words2);
						System.Collections.ArrayList removeWords=new System.Collections.ArrayList();
						for(int w=0;w<linewords.Count;w++)
						{
							string s = ((string)linewords[w]).Trim(Invalid);
							if(isMarshall2) // si estamos con un marshal, es eso y nada mas lo prepara para el parsing
							{
								removeWords.Add(s);
								if(s.IndexOf(")")>-1)
								{
									isMarshall2=false;
								}
							}
							else // si no estamos en un marshall
							{
								if(s.IndexOf("pinvokeimpl")>-1 || s.IndexOf("marshal")>-1 || s.IndexOf("modopt")>-1 || s.IndexOf("modreq")>-1) // si empieza un marshall...
								{
									removeWords.Add(s);
									isMarshall2=true;
									if(s.IndexOf(")")>-1) //si termin el marshall en la misma línea
									{
										isMarshall2=false;
									}
								}
								// These are the same word filters as for methods. The leading
								// '.closure' is not in the list and simply stays in the text
								// before the name, which is then discarded.
								if(s=="privatescope" || s=="private" || s=="famandassem" || s=="family" || s=="assembly" || s=="famorassem" || s=="public" || s=="static" || s=="final" || s=="virtual" || s=="hidebysig" || s=="newslot" || s=="abstract" || s=="specialname" || s=="reqsecobj" || s=="cil" || s=="native" || s=="optil" || s=="runtime" || s=="managed" || s=="unmanaged" || s=="forwardref" || s=="preservesig" || s=="internalcall" || s=="synchronized" || s=="noinlining" || s=="instance" || s=="cdecl" || s=="fastcall" || s=="stdcall" || s=="thiscall" || s=="vararg" || s==".method" || s=="pinned" || s=="explicit" || s=="rtspecialname")
								{
									removeWords.Add(s);
								}
							}
						}

						foreach(string s in removeWords)
						{
							linewords.Remove(s);
						}
						string fixedLine="";
						foreach(string s in linewords)
						{
							fixedLine=fixedLine+s+" ";
						}
						try
						{
							if(fixedLine.IndexOf("<")!=-1 && fixedLine.IndexOf(">")!=-1)
							{
								string tmp=fixedLine.Substring(0,fixedLine.LastIndexOf("(")).Trim();
								if(tmp[tmp.Length-1]=='>')
								{
									int pos1=tmp.LastIndexOf("<");
									int pos2=tmp.LastIndexOf(">");
									string spec1=tmp.Substring(pos1,pos2-pos1+1);
									fixedLine=fixedLine.Replace(spec1,"");
									met.Generics=GenericSpec.ReturnFromSpec(spec1);
								}
							}
							
							// Unlike methods, both parentheses are found with LastIndexOf, so the
							// name is the word before the last '(' and Environment is the last
							// parenthesized group.
							int index=fixedLine.LastIndexOf("(");
							int index2=0;
							int i2=index;

							int extra1=0;
							while(fixedLine[i2-1]==' ')
							{
								extra1++;
								i2--;
							}
							if(extra1>0)
								extra1++;

							for(int i3=index-extra1;i3>0;i3--)
							{
								if(fixedLine[i3]==' ')
								{
									index2=i3;
									break;
								}
							}
							met.Name=fixedLine.Substring(index2,index-index2).Trim(Invalid);
							index=fixedLine.LastIndexOf("(");
							index2=fixedLine.LastIndexOf(")");
							met.Environment=fixedLine.Substring(index+1,index2-index-1).Trim(Invalid);

							met.StartLine=startLine+initLine;
							met.EndLine=endLine+initLine;
							// The body offset is startLine+initLine, as for nested classes and methods.
							met.Fill(codeParse,startLine+initLine);
						}
						catch{}
						// As with methods, the closure is added even if declaration parsing failed
						// partway.
						this.Closures.Add(met);
					}
				}

				// classunion
				else if(words[0]==".classunion")
				{
					if(IntelliSense.ILXSupport)
					{
						try
						{
							// creamos el objeto y buscamos sus limites
							Classunion classunion=new Classunion();
							// The keyword is erased from the stored line itself, so the
							// declaration assembled from lines below no longer begins with it.
							lines[i]=lines[i].Replace(".classunion","");
							line=line.Replace(".classunion","").Trim();
							int firstIndex=i;
							int startLine=0;
							int endLine=0;
							int corch=1;
							try
							{
								if(line.IndexOf("{")>-1) // encontro la llave de inicio
								{
									startLine=i;
								}
								else // no encontro la llave de inicio, la busca en siguientes lineas
								{
									while(lines[i].IndexOf("{")==-1)
									{
										i++;
									}
									startLine=i;
								}

								do
								{
									if(lines[i].IndexOf("{")>-1)
									{
										corch++;
									}
									if(lines[i].IndexOf("}")>-1)
									{
										corch--;
									}
									if(corch>=1)
									{
										i++;
									}
								}
								// mientras el corchete esta contado
								while(corch>1);
								endLine=i;
								// lo devolvemos uno para que 2 clases seguidas sean detectadas correctamente
								if(startLine!=endLine)
								{
									i--;
								}
							}
							catch{}

							string declaration="";
							for(int j=firstIndex;j<=startLine;j++)
							{
								declaration=declaration+lines[j].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
							}
						
							line=NoCorchetes(declaration).Trim(new char[]{'\n','\r','\t','\b',' '});

							// split de los tokens que aparecen en la linea
							string[] words2=line.Split(new char[]{' '});

							System.Collections.ArrayList linewords=new System.Collections.ArrayList(words2);
							System.Collections.ArrayList removeWords=new System.Collections.ArrayList();
							foreach(string s in linewords)
							{
								// The attribute filter is the same as for .class, but no extends,
								// implements or type keywords are handled, so any such words stay
								// in the name text.
								if(s=="private" || s=="public" || s=="nested" || s=="family" || s=="assembly" || s=="famandassem" || s=="famorassem" || s=="auto" || s=="sequential" || s=="explicit" || s=="abstract" || s=="sealed" || s=="specialname" || s=="import" || s=="serializable" || s=="beforefieldinit" || s=="ansi" || s=="unicode" || s=="autochar" || s=="rtspecialname" || s==".class" || s=="modreq" || s=="modopt" || s=="pinned")
								{
									removeWords.Add(s);
								}
							}

							foreach(string s in removeWords)
							{
								linewords.Remove(s);
							}
							string fixedLine="";
							foreach(string s in linewords)
							{
								fixedLine=fixedLine+s+" ";
							}
							if(fixedLine.IndexOf("{")>-1)
							{
								int lastSpace=fixedLine.IndexOf("{");
								// As for nested classes, the character before '{' is dropped along
								// with the brace.
								classunion.Name=fixedLine.Substring(0,lastSpace-1).Trim(Invalid); // te come el corchete
							}
							else
							{
								classunion.Name=fixedLine.Trim(Invalid);
							}

							// Body extraction and the recursive Fill mirror the nested-class case,
							// including the absolute line offset.
							try
							{
								string codeParse="";
								if(startLine==endLine)
								{
									codeParse=lines[i];
								}
								else
								{
									for(int l=startLine;l<endLine;l++)
									{
										codeParse=codeParse+lines[l]+"\r\n";
									}
								}
								int A=codeParse.IndexOf("{");
								int Z=codeParse.LastIndexOf("}");
								codeParse=codeParse.Substring(A+1,Z-A-1);
								classunion.StartLine=startLine+initLine;
								classunion.EndLine=endLine+initLine;
								classunion.Fill(codeParse,startLine+initLine);
							}
							catch{}
							string name=classunion.Name;
							if(name.IndexOf("<")!=-1 && name.IndexOf(">")!=-1)
							{
								int pos1=0;
								int pos2=0;
								pos1=name.IndexOf("<");
								pos2=name.IndexOf(">");
								string spec1=name.Substring(pos1,pos2-pos1+1);
								classunion.Generics=GenericSpec.ReturnFromSpec(spec1);
								classunion.Name=classunion.Name.Replace(spec1,"").Trim();
							}
							// Unlike nested classes, unions with the same name are all kept.
							this.Classunions.Add(classunion);
						}
						catch{}
					}
				}

				// field
				else if(words[0]==".field")
				{
					// A .field whose value continues on following lines that begin with '+' is
					// merged into one line. The closing '"' and line end are cut from the current
					// text, and the leading '+', whitespace and opening '"' from the next line, so
					// '"ab"' followed by '+ "cd"' becomes '"abcd"'.
					for(;i+1<lines.Length && lines[i+1].Trim(Invalid).IndexOf("+")==0;i++)
					{
						line=line.TrimEnd(new char[]{'\r','\n',' '});
						line=line.TrimEnd(new char[]{'"',});
						string extra=lines[i+1];
						extra=extra.TrimStart(new char[]{'\t',' ','+'});
						extra=extra.TrimStart(new char[]{'"'});
						line+=extra;
						// The break fires only when the line just merged is the last in the array;
						// i then stays one line before it, and the outer loop visits it again,
						// where its '+' word matches no directive.
						if(lines.Length-2<=i)
							break;
					}
					string fixedLine="";
					Field f=new Field();
					f.FieldType=FieldTypes.Normal;
					// i has already moved over the merged continuation lines, so the recorded line
					// is where merging stopped, which is the .field line only when nothing was
					// merged.
					f.EndLine=f.StartLine=i+initLine;
					bool isMarshall=false;
					
					// obtenemos el tipo de campo + el nombre + tipo de atribucion
					string[] words2=line.Split(new char[]{' '});
					
					System.Collections.ArrayList linewords=new System.Collections.ArrayList(words2);
					System.Collections.ArrayList removeWords=new System.Collections.ArrayList();
					try
					{
						foreach(string s in linewords)
						{
							if(isMarshall) // si estamos con un marshall, es eso y nada mas lo prepara para el parsing
							{
								removeWords.Add(s);
								if(s.IndexOf(")")>-1)
								{
									isMarshall=false;
								}
							}
							else // si no estamos en un marshall
							{
								// marshal, modopt and modreq groups are skipped as for methods;
								// pinvokeimpl is not checked for fields.
								if(s.IndexOf("marshal")>-1 || s.IndexOf("modopt")>-1 || s.IndexOf("modreq")>-1) // si empieza un marshall...
								{
									removeWords.Add(s);
									isMarshall=true;
									if(s.IndexOf(")")>-1) //si termin el marshall en la misma línea
									{
										isMarshall=false;
									}
								}
								if(s=="private" || s=="public" || s=="compilercontrolled" || s=="family" || s=="assembly" || s=="famandassem" || s=="famorassem" || s=="privatescope" || s=="static" || s=="initonly" || s=="literal" || s=="nonserialized" || s==".field" || s=="rtspecialname" || s=="specialname" || s=="pinned")
								{
									removeWords.Add(s);
								}
							}
						}
						foreach(string s in removeWords)
						{
							linewords.Remove(s);
						}
						foreach(string s in linewords)
						{
							fixedLine=fixedLine+s+" ";
						}
						fixedLine=fixedLine.Trim(Invalid);
					}
					catch{}

					string normalPart="";
					string labelOrValue="";
					// There are three forms: plain 'type name', data-label 'type name at LABEL'
					// and initialized 'type name = value'. ' at ' is tested first, so a line
					// containing both is treated as a label.
					if(fixedLine.LastIndexOf(" at ")==-1 && fixedLine.LastIndexOf("=")==-1) // es un field normal
					{
						normalPart=fixedLine;
						f.LabelOrValue=null;
					}
					else if(fixedLine.LastIndexOf(" at ")>-1) // es un field con label
					{
						int position=fixedLine.LastIndexOf(" at ")+1;
						normalPart=fixedLine.Substring(0,position-1).Trim(Invalid);
						f.FieldType=FieldTypes.DataLabel;
						// position is the "at" of the " at " found above; position+3 skips "at"
						// and the space after it.
						labelOrValue=fixedLine.Substring(position+3).Trim(Invalid);
						f.LabelOrValue=labelOrValue;
					}
					else if(fixedLine.IndexOf("=")>-1) // es un field con = elemento
					{
						// Example 'int32 x = int32(5)': '=' is at 8, normalPart is the text before
						// the space at 7 ('int32 x'), and the value starts two characters on,
						// skipping '= ', which gives 'int32(5)'.
						int position=fixedLine.IndexOf("=");
						normalPart=fixedLine.Substring(0,position-1).Trim(Invalid);
						f.FieldType=FieldTypes.Value;
						labelOrValue=fixedLine.Substring(position+2).Trim(Invalid);
						f.LabelOrValue=labelOrValue;
					}

					try
					{
						// Name is the last word and Type everything before it; with no space, Name
						// gets the whole text, and Substring(0,-1) throws before Type is set.
						int lastSpace=normalPart.LastIndexOf(" ");
						f.Name=normalPart.Substring(lastSpace+1).Trim(Invalid);
						f.Type=normalPart.Substring(0,lastSpace).Trim(Invalid);
					}
					catch{}

					// Every .field line yields a Field, even when parts of it could not be parsed.
					this.Fields.Add(f);
				}

				// event
				else if(words[0]==".event")
				{
					// rtspecialname is removed first; in the other order the specialname Replace
					// would leave 'rt' behind.
					line=line.Replace("rtspecialname ","");
					line=line.Replace("specialname ","");
					string[] words2=line.Split(new char[]{' '});

					try
					{
						Event e=new Event();
						// After the removals the line is expected to read '.event DelegateType
						// Name'; a shorter line throws here, and the catch drops the event.
						e.Delegate=words2[1].Trim(Invalid);
						e.Name=words2[2].Trim(Invalid);
						bool outOfLines=false;

						// Events are not nested, so the block ends at the first line containing
						// '}' at or after the one with '{'; no depth is counted.
						if(line.IndexOf("{")>-1)
						{
							e.StartLine=i+initLine;
						}
						else
						{
							do
							{
								i++;
								if(i>=lines.Length)
								{
									outOfLines=true;
									break;
								}
								line=lines[i];
								if(line.LastIndexOf("{")>-1)
								{
									e.StartLine=i+initLine;
								}
							}while(line.LastIndexOf("{")==-1);
						}

						// If the text ends before any '{', EndLine is not assigned here and i is
						// left past the end, which also ends the outer loop.
						if(!outOfLines)
						{
							if(line.IndexOf("}")>-1)
							{
								e.EndLine=i+initLine;
							}
							else
							{
								do
								{
									i++;
									if(i>=lines.Length)
									{
										break;
									}
									line=lines[i];
									if(line.LastIndexOf("}")>-1)
									{
										e.EndLine=i+initLine;
									}
								}while(line.LastIndexOf("}")==-1);
							}
						}
						// For a multi-line block i steps back from the closing-brace line, so
						// after the outer i++ that line is examined again; a one-line block leaves
						// i unchanged.
						if(e.StartLine!=e.EndLine)
						{	
							i--;
						}
						this.Events.Add(e);
					}
					catch{}
				}
				
				// property
				else if(words[0]==".property")
				{
					Property p=new Property();
					// Example '.property instance int32 Count() = int32(0)' becomes 'int32 Count()
					// = int32(0)', with Params empty, Type 'int32', Name 'Count' and Value
					// 'int32(0)'.
					line=line.Replace(".property ","");
					line=line.Replace("rtspecialname ","");
					line=line.Replace("specialname ","");
					line=line.Replace("instance ","");
					line=line.Replace("explicit ","");
					words=line.Split(new char[]{' '});
					if(line.IndexOf("=")>-1)
					{
						string value=line.Substring(line.IndexOf("=")+1).Trim(Invalid);
						p.Value=value;
					}
					else
					{
						p.Value=null;
					}
					// These steps run outside the try block, so a line lacking '(' or ')', or
					// lacking a space before the name, throws out of Fill.
					int FirstIndex=line.IndexOf("(");
					int SecondIndex=line.IndexOf(")");
					string Params=line.Substring(FirstIndex+1,SecondIndex-FirstIndex-1);
					p.Params=Params;
					string temp=line.Substring(0,FirstIndex).Trim(Invalid);
					int index=temp.LastIndexOf(" ");
					p.Type=temp.Substring(0,index).Trim(Invalid);
					p.Name=temp.Substring(index+1).Trim(Invalid);
					try
					{
						bool outOfLines=false;
						// Start and end lines are found as for events, from the first '{' line and
						// the next '}' line.
						if(line.IndexOf("{")>-1)
						{
							p.StartLine=i+initLine;
						}
						else
						{
							do
							{
								i++;
								if(i>=lines.Length)
								{
									outOfLines=true;
									break;
								}
								line=lines[i];
								if(line.LastIndexOf("{")>-1)
								{
									p.StartLine=i+initLine;
								}
							}while(line.LastIndexOf("{")==-1);
						}
						if(!outOfLines)
						{
							if(line.IndexOf("}")>-1)
							{
								p.EndLine=i+initLine;
							}
							else
							{
								do
								{
									i++;
									if(i>=lines.Length)
									{
										break;
									}
									line=lines[i];
									if(line.LastIndexOf("}")>-1)
									{
										p.EndLine=i+initLine;
									}
								}while(line.LastIndexOf("}")==-1);
							}
						}
						// Same step back as for events, so the closing-brace line is revisited by
						// the outer loop.
						if(p.StartLine!=p.EndLine)
						{	
							i--;
						}
						this.Properties.Add(p);
					}
					catch{}
				}
			}
		}
	}

	/// <summary>
	/// Holds a method's declaration parts, which Class.Fill sets before passing the body text to
	/// Fill; inside the body only .data directives are collected.
	/// </summary>
	public class Method : Token
	{
		public System.Collections.ArrayList Datas=new System.Collections.ArrayList();
		public System.Collections.ArrayList Generics=new System.Collections.ArrayList();
		/// <summary>
		/// Everything left of the method name once attribute words are removed, for example
		/// 'int32'.
		/// </summary>
		public string ReturnType;
		/// <summary>
		/// Raw text between the first '(' and the first ')' of the declaration, not split into
		/// parameters.
		/// </summary>
		public string ParamSignature;

		/*
		 * In this function, the class parses his children from the string parameter
		 */
		public override void Fill(string text, int initLine)
		{
			// Unlike Class.Fill, lines come from UnComment. initLine is the absolute line of the
			// body's first line, so each Data records i+initLine.
			this.Datas.Clear();
			string[] lines=UnComment(text);

			// recorremos todas las lineas
			for(int i=0;i<lines.Length;i++)
			{
				string line=lines[i].Trim(Invalid);

				// split de los tokens que aparecen en la linea
				string[] words=line.Split(new char[]{' '});

				//Data
				if(words[0]==".data")
				{
					// Same single-line Data handling as in Class.Fill.
					Data d=GetDataFromString(line);
					d.EndLine=d.StartLine=i+initLine;
					this.Datas.Add(d);
				}	
			}
		}
	}

	/// <summary>
	/// A .field directive; FieldType tells which of the three forms was parsed and so how
	/// LabelOrValue is read.
	/// </summary>
	public class Field : Token
	{
		public string Type;
		public FieldTypes FieldType;
		/// <summary>
		/// Data label for DataLabel fields, initializer text for Value fields, null for Normal
		/// ones.
		/// </summary>
		public string LabelOrValue;

		/* 
		 * Doesn't have children
		 */
		public override void Fill(string text, int initLine)
		{

		}
	}

	/// <summary>
	/// An .event directive with its delegate type and name; its block is located only by line
	/// range, not parsed.
	/// </summary>
	public class Event : Token
	{
		public string Delegate;

		/* 
		 * Doesn't have children
		 */
		public override void Fill(string text, int initLine)
		{
		}
	}
		
	/// <summary>
	/// A .property directive; Params is the raw text inside its parentheses and Value the text
	/// after '=' or null, while its block is located only by line range.
	/// </summary>
	public class Property : Token
	{
		public string Type;
		public string Params;
		public string Value;

		/* 
		 * Doesn't have children
		 */
		public override void Fill(string text, int initLine)
		{
		}
	}
		
	/// <summary>
	/// Leaf token; Fill ignores its arguments.
	/// </summary>
	public class Resource : Token
	{
		/* 
		 * Doesn't have children
		 */
		public override void Fill(string text, int initLine)
		{

		}
	}
		
	/// <summary>
	/// Leaf token carrying a Hash string; Fill ignores its arguments.
	/// </summary>
	public class File : Token
	{
		public string Hash;

		/* 
		 * Doesn't have children
		 */
		public override void Fill(string text, int initLine)
		{

		}
	}	
}

/*
 * Parses IL-like source text into token objects: Closure.Fill turns each ".apply" block into a
 * Function holding its cleaned signature and line span, and Classunion.Fill turns ".alternative"
 * lines into Alternative records and ".method" blocks into Method objects. Both read the UnComment
 * output line by line and find a block's extent by counting lines that contain braces. They join
 * the lines from the directive to the opening brace into one signature, then strip access,
 * calling-convention and implementation keywords and any pinvokeimpl, marshal, modopt or modreq
 * groups. Stored line numbers add initLine, so they refer to the caller's text rather than to the
 * block.
 */
using System;
using ILIDE;

namespace Parser
{
	/// <summary>
	/// Fill clears and rebuilds Functions on each call; Generics is neither cleared nor filled
	/// there.
	/// </summary>
	public class Closure: Token
	{
		public string Environment;
		public System.Collections.ArrayList Generics=new System.Collections.ArrayList();
		/// <summary>
		/// One Function per ".apply" line, in source order; each is added even when part of its
		/// parsing threw.
		/// </summary>
		public System.Collections.ArrayList Functions=new System.Collections.ArrayList();

		public override void  Fill(string text, int initLine)
		{
			Functions.Clear();
			
			string[] lines=UnComment(text);
			for (int i=0;i<lines.Length;i++)
			{
				string line=lines[i];

				string [] s=line.Split(' ');
				// Only a line whose first space-separated token is exactly ".apply" starts a
				// function.
				if (s[0]==".apply")
				{
					string buffer2="";
					bool paramStart=false;
					Function item=new Function();
					// saveI keeps the directive line so the signature can be rebuilt from it
					// through the opening-brace line, since the block scan advances i itself.
					int saveI=i;
					int startLine=0;
					int endLine=0;
					// The count starts at 1, so the opening-brace line raises it to 2 and the scan
					// stops once a closing line brings it back to 1; a line holding both braces
					// leaves it unchanged, and only whether a brace occurs on a line counts, not
					// how many.
					int leftCorchet=1;
					try
					{
						//Get the body
						//Start line
						if (line.IndexOf("{")>-1)
						{
							startLine=i;
						}
						else
						{
							// If no later line contains "{", lines[i] goes out of range and the
							// catch below leaves startLine and endLine at 0.
							do
							{
								i++;
							}while(lines[i].IndexOf("{")<=-1);
							startLine=i;
						}
						//End line
						do
						{
							if (lines[i].IndexOf("{")>-1)
							{
								leftCorchet++;
							}
							if (lines[i].IndexOf("}")>-1)
							{
								leftCorchet--;
							}
							// The index also moves on when the count falls back to 1, so endLine is
							// one past the closing line, as in the parser's other block scans.
							if (leftCorchet>=1)
							{
								i++;
							}
						}while(leftCorchet>1);
						// For lines ".apply f", "{", "ret", "}" at 0 to 3, the search sets
						// startLine to 1 and the scan passes the "}" at 3, so endLine is 4 and i
						// is stepped back to 3.
						endLine=i;

						if (startLine!=endLine)
						{
							// Steps back one line so that the outer loop's i++ lands on the line
							// just after the closing brace.
							i--;
						}

						if (startLine==endLine)
						{
							buffer2=lines[i];
						}
						else
						{
							// The lines from startLine through the closing brace are copied.
							for (int j=startLine;j<endLine;j++)
							{
								buffer2+=lines[j]+"\r\n";
							}
						}
						// The body is the text strictly between the first "{" and the last "}" of
						// the copied lines.
						int a=buffer2.IndexOf("{");
						int b=buffer2.LastIndexOf("}");
						buffer2=buffer2.Substring(a+1,b-a-1);
					}
					catch{}

					//Get the signature
					string buffer3="";
					// The header lines are each trimmed and joined by single spaces, so a
					// signature split over several lines becomes one string.
					for (int j=saveI;j<=startLine;j++)
					{
						buffer3=buffer3+lines[j].Trim('\n','\r','\t','\b',' ')+" ";
					}
					line=NoCorchetes(buffer3).Trim('\n','\r','\t', ' ', '\b',' ');
					string [] signature=line.Split(' ');
					System.Collections.ArrayList list=new System.Collections.ArrayList(signature);
					System.Collections.ArrayList removed=new System.Collections.ArrayList();
					
					// Tokens are only recorded here and removed after the loop, so entries aren't
					// shifted while the list is being indexed.
					for (int j=0;j<list.Count;j++)
					{
						string current=((string)list[j]).Trim(this.Invalid);
						// Once a pinvokeimpl, marshal, modopt or modreq token is seen, every
						// following token up to and including the first one containing ")" is
						// dropped, so a group like "marshal ( int32 )" goes as a whole.
						if (paramStart)
						{
							removed.Add(current);
							if (current.IndexOf(")")>-1)
							{
								paramStart=false;
							}
							continue;
						}

						// A token that already contains ")", as in "modopt(x)", ends the group on
						// the spot.
						if ((current.IndexOf("pinvokeimpl")>-1)||(current.IndexOf("marshal")>-1)||(current.IndexOf("modopt")>-1)||(current.IndexOf("modreq")>-1))
						{
							removed.Add(current);
							paramStart=true;
							if (current.IndexOf(")")>-1)
							{
								paramStart=false;
							}
							continue;
						}

						// Matching is exact on the trimmed token, so listed keywords are dropped
						// only as whole words; ".method" is listed here, while ".apply" is removed
						// later by Replace.
						if ((current=="privatescope")||
							(current=="private")||
							(current=="famandassem")||
							(current=="family")||
							(current=="assembly")||
							(current=="famorassem")||
							(current=="public")||
							(current=="static")||
							(current=="final")||
							(current=="virtual")||
							(current=="hidebysig")||
							(current=="newslot")||
							(current=="abstract")||
							(current=="specialname")||
							(current=="reqsecobj")||
							(current=="cil")||
							(current=="native")||
							(current=="optil")||
							(current=="runtime")||
							(current=="managed")||
							(current=="unmanaged")||
							(current=="forwardref")||
							(current=="preservesig")||
							(current=="internalcall")||
							(current=="synchronized")||
							(current=="noinlining")||
							(current=="instance")||
							(current=="cdecl")||
							(current=="fastcall")||
							(current=="stdcall")||
							(current=="thiscall")||
							(current=="vararg")||
							(current==".method")||
							(current=="pinned")||
							(current=="explicit")||
							(current=="rtspecialname"))
						{
							removed.Add(current);
							continue;
						}
							
					}
					// ArrayList.Remove deletes the first element equal to each recorded string, so
					// a repeated token is removed once per time it was recorded.
					foreach (string removes in removed)
					{
						list.Remove(removes);
					}


					string sig="";
					foreach (string sigPart in list)
					{
						sig+=sigPart+" ";
					}
					try
					{
						// Replace removes every ".apply" in the joined text; Name stays empty and
						// Params carries the whole cleaned signature.
						sig=sig.Replace(".apply","" ).Trim(this.Invalid);
						item.Params=sig;
						item.StartLine=startLine+initLine;
						item.EndLine=endLine+initLine;
						item.Name="";
					}
					catch{}
					Functions.Add(item);
				}
			}
		}
	}
	/// <summary>
	/// Data holder set by Closure.Fill: Params holds the signature with modifiers removed, and
	/// StartLine and EndLine run from the opening-brace line to one past the closing line.
	/// </summary>
	public class Function: Token
	{
		public string Params;
		public override void  Fill(string text, int initLine)
		{

		}
	}

	/// <summary>
	/// Fill clears and rebuilds Alternatives and Methods; Generics is left untouched.
	/// </summary>
	public class Classunion:Token
	{
		public System.Collections.ArrayList Generics=new System.Collections.ArrayList();
		public System.Collections.ArrayList Alternatives=new System.Collections.ArrayList();
		public System.Collections.ArrayList Methods=new System.Collections.ArrayList();

		public override void  Fill(string text, int initLine)
		{
			Alternatives.Clear();
			Methods.Clear();

			string[] lines=UnComment(text);
			for (int i=0;i<lines.Length;i++)
			{
				string line=lines[i];

				string [] s=line.Split(' ');

				// Each ".alternative" is a single-line entry: StartLine and EndLine both equal
				// that line plus initLine, and i isn't moved.
				if (s[0]==".alternative")
				{
					string bufferAlt=line.Replace(".alternative","");
					// An ".alternative" line without "(" has no arguments.
					int index=bufferAlt.IndexOf("(");
					if (index==-1) index=bufferAlt.Length;
					string name=bufferAlt.Substring(0,index).Trim(this.Invalid);
					string bufferArgs=bufferAlt.Substring(index).Trim(this.Invalid);
					// Trim('(',')') removes all leading and trailing parentheses, so the arguments
					// are the text inside them.
					string arguments=bufferArgs.Trim('(',')').Trim(this.Invalid);
					Alternative newAlt=new Alternative();
					newAlt.Name=name;
					newAlt.Arguments=arguments;
					newAlt.StartLine=i+initLine;
					newAlt.EndLine=i+initLine;
					Alternatives.Add(newAlt);
				}
				else if (s[0]==".method")
				{
					//Begins
					string buffer2="";
					bool paramStart=false;
					// Parsed like a Closure function, but the signature is further split into
					// generics, name, return type and parameters, and the body is handed to
					// Method.Fill.
					Method item=new Method();
					int saveI=i;
					int startLine=0;
					int endLine=0;
					int leftCorchet=1;
					try
					{
						//Get the body
						//Start line
						if (line.IndexOf("{")>-1)
						{
							startLine=i;
						}
						else
						{
							do
							{
								i++;
							}while(lines[i].IndexOf("{")<=-1);
							startLine=i;
						}
						//End line
						do
						{
							if (lines[i].IndexOf("{")>-1)
							{
								leftCorchet++;
							}
							if (lines[i].IndexOf("}")>-1)
							{
								leftCorchet--;
							}
							if (leftCorchet>=1)
							{
								i++;
							}
						}while(leftCorchet>1);
						endLine=i;

						if (startLine!=endLine)
						{
							i--;
						}

						if (startLine==endLine)
						{
							buffer2=lines[i];
						}
						else
						{
							for (int j=startLine;j<endLine;j++)
							{
								buffer2+=lines[j]+"\r\n";
							}
						}
						int a=buffer2.IndexOf("{");
						int b=buffer2.LastIndexOf("}");
						buffer2=buffer2.Substring(a+1,b-a-1);
					}
					catch{}

					//Get the signature
					string buffer3="";
					for (int j=saveI;j<=startLine;j++)
					{
						buffer3=buffer3+lines[j].Trim('\n','\r','\t','\b',' ')+" ";
					}
					line=NoCorchetes(buffer3).Trim('\n','\r','\t', ' ', '\b',' ');
					string [] signature=line.Split(' ');
					System.Collections.ArrayList list=new System.Collections.ArrayList(signature);
					System.Collections.ArrayList removed=new System.Collections.ArrayList();
					
					for (int j=0;j<list.Count;j++)
					{
						string current=((string)list[j]).Trim(this.Invalid);
						if (paramStart)
						{
							removed.Add(current);
							if (current.IndexOf(")")>-1)
							{
								paramStart=false;
							}
							continue;
						}

						if ((current.IndexOf("pinvokeimpl")>-1)||(current.IndexOf("marshal")>-1)||(current.IndexOf("modopt")>-1)||(current.IndexOf("modreq")>-1))
						{
							removed.Add(current);
							paramStart=true;
							if (current.IndexOf(")")>-1)
							{
								paramStart=false;
							}
							continue;
						}

						if ((current=="privatescope")||
							(current=="private")||
							(current=="famandassem")||
							(current=="family")||
							(current=="assembly")||
							(current=="famorassem")||
							(current=="public")||
							(current=="static")||
							(current=="final")||
							(current=="virtual")||
							(current=="hidebysig")||
							(current=="newslot")||
							(current=="abstract")||
							(current=="specialname")||
							(current=="reqsecobj")||
							(current=="cil")||
							(current=="native")||
							(current=="optil")||
							(current=="runtime")||
							(current=="managed")||
							(current=="unmanaged")||
							(current=="forwardref")||
							(current=="preservesig")||
							(current=="internalcall")||
							(current=="synchronized")||
							(current=="noinlining")||
							(current=="instance")||
							(current=="cdecl")||
							(current=="fastcall")||
							(current=="stdcall")||
							(current=="thiscall")||
							(current=="vararg")||
							(current==".method")||
							(current=="pinned")||
							(current=="explicit")||
							(current=="rtspecialname"))
						{
							removed.Add(current);
							continue;
						}
							
					}
					foreach (string removes in removed)
					{
						list.Remove(removes);
					}


					string bufferSignature="";
					foreach (string sigPart in list)
					{
						bufferSignature+=sigPart+" ";
					}

					try
					{
						// Generics are taken only when the text before the last "(" ends with ">",
						// so a generic return type such as "List<int32> Foo (x)" is left alone;
						// for "int32 Map<T> (!!T x)" the spec "<T>" is cut from the signature and
						// passed to GenericSpec.ReturnFromSpec.
						if (bufferSignature.IndexOf("<")!=-1 &&bufferSignature.IndexOf(">")!=-1)
						{
							string bufferSigCheck=bufferSignature.Substring(0,bufferSignature.LastIndexOf("(")).Trim();
							if (bufferSigCheck[bufferSigCheck.Length-1]=='>')
							{
								int indexOfOpen=bufferSigCheck.LastIndexOf("<");
								int indexOfClose=bufferSigCheck.LastIndexOf(">");
								string bufferGenSpec=bufferSigCheck.Substring(indexOfOpen,(indexOfClose-indexOfOpen)+1);
								bufferSignature=bufferSignature.Replace(bufferGenSpec,"");
								item.Generics=GenericSpec.ReturnFromSpec(bufferGenSpec);
							}
						}

						//Search Method Params

						int paramCharOpen=bufferSignature.IndexOf("(");
						// The name is the word just before the first "(", found by stepping back
						// over spaces before the parenthesis and then to the previous space.
						int pInfoDelimeter=0;
						int counterPInfo=paramCharOpen;
						int counterCorrection=0;
						// If "(" is absent or the first character, index -2 or -1 is read and the
						// catch leaves the Method with only what was set so far.
						for (;bufferSignature[counterPInfo-1]==' ';counterPInfo--)
						{
							counterCorrection++;
						}

						// The extra step makes the backward search start on the name's last
						// character; starting one later would land on the space before "(" and
						// give an empty name.
						if (counterCorrection>0)
						{
							counterCorrection++;
						}

						// For "int32 Map (!!T x)" the "(" is at 10 with one space before it, so
						// counterCorrection is 2, the search starts at 8 and stops at the space at
						// 5, giving ReturnType "int32" from 0 to 4; index 0 is never checked, so
						// with no space the delimiter stays 0 and ReturnType is empty.
						for (int a=paramCharOpen-counterCorrection;a>0;a--)
						{
							if (bufferSignature[a]==' ')
							{
								pInfoDelimeter=a;
								break;
							}
						}


						item.Name=bufferSignature.Substring(pInfoDelimeter,paramCharOpen-pInfoDelimeter).Trim(this.Invalid);
						item.ReturnType=bufferSignature.Substring(0,pInfoDelimeter).Trim(this.Invalid);

						// ParamSignature is the text between the first "(" and the first ")", e.g.
						// "!!T x".
						paramCharOpen=bufferSignature.IndexOf("(");
						int paramCharClose=bufferSignature.IndexOf(")");
						item.ParamSignature=bufferSignature.Substring(paramCharOpen+1,paramCharClose-paramCharOpen-1).Trim(this.Invalid);

						item.StartLine=startLine+initLine;
						item.EndLine=endLine+initLine;
						// Method.Fill runs last, after name, types and span are set, and receives
						// the body text with the absolute start line.
						item.Fill(buffer2,startLine+initLine);
					}
					catch{}
					// The Method is added even if parsing threw, carrying whatever fields were set
					// before the exception.
					Methods.Add(item);
				}
			}
		}
	}
	/// <summary>
	/// Holds one ".alternative" entry; Classunion.Fill sets Name, Arguments and the line span
	/// directly.
	/// </summary>
	public class Alternative:Token
	{
		public string Arguments;
		public override void  Fill(string text, int initLine)
		{

		}
	}
}

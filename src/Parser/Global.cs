/*
 * Scans IL assembler source line by line into flat lists of outermost declarations: assemblies and
 * their external references, modules, data, classes, methods, fields, resources, files and, with
 * ILX support on, closures and class unions. Fill empties every list, takes the line array from
 * UnComment and dispatches on each line's first space-separated word. Handlers record StartLine
 * and EndLine as indexes into that array and move the shared loop index past the lines they
 * consume. Namespace, class, method, closure and class-union bodies are cut out between their
 * outer braces and handed to the child object's own Fill. Many failures end in empty catch blocks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ILIDE;
using ILEditor;
namespace Parser
{
    public class Global:Container
    {
        /// <summary>
        /// Fill methods with namespaces or methods within (enhanced)
        /// </summary>
        /// <param name="text">Source code</param>
        /// <param name="initLine">Initial line</param>
        public override void Fill(string text,int initLine)
        {
            // Every call starts from empty lists, so re-parsing edited text replaces the previous
            // results instead of appending to them; the list objects themselves survive, and only
            // their contents are dropped.
            this.Assemblies.Clear();
            this.AssembliesExtern.Clear();
            this.Modules.Clear();
            this.ModulesExtern.Clear();
            this.Datas.Clear();
            this.Namespaces.Clear();
            this.Classes.Clear();
            this.Methods.Clear();
            this.Fields.Clear();
            this.Resources.Clear();
            this.Files.Clear();
            this.Closures.Clear();
            this.Classunions.Clear();
            // An exception that escapes a handler lands in the empty catch at the bottom and ends
            // the whole scan silently, so the lists keep whatever was added before the failing
            // line.
            try 
            {
                // Every StartLine and EndLine recorded below is an index into this array, and the
                // handlers that read ahead index into it directly.
                string[] lines=this.UnComment(text);
                
                // The loop index is shared with the handlers: a multi-line handler advances i
                // itself, normally leaving it on the block's last line so that the loop's own i++
                // continues with the first unread line.
                for(int i=0;i<lines.Length;i++)
                {
                    string currLine=lines[i];
                    // Dispatch compares words[0] exactly, so a directive is recognised only when
                    // it is the very first text of the line; splitting on single spaces means tabs
                    // stay inside words and runs of spaces yield empty words.
                    string[] words=currLine.Split(' ');

                    //Assembly
                    if(words[0]==".assembly")
                    {
                        // A bare '.assembly' with no following word makes words[1] throw; the
                        // empty catch that closes this branch drops such a line without any
                        // message.
                        try
                        {
                            //External assembly
                            if(words[1]=="extern" || words[1]=="ilx")
                            {
                                try
                                {
                                    // Expected shape is '.assembly extern Name' or '.assembly ilx
                                    // Name' with an optional 'as Alias'; '.assembly extern
                                    // mscorlib as core' gives Name 'mscorlib' and Alias 'core',
                                    // both trimmed with Invalid. A missing name throws into the
                                    // catch below, which shows an ExceptionDialog and skips the
                                    // entry.
                                    AssemblyExtern o=new AssemblyExtern();
                                    o.Name=words[2].Trim(this.Invalid);
                                    if(words.Length>3)
                                    {
                                        try 
                                        {
                                            // When 'as' is present but no word follows it,
                                            // words[4] throws into the empty catch and Alias is
                                            // not assigned here; any other fourth word sets Alias
                                            // to null.
                                            if(words[3]=="as")
                                            {
                                                o.Alias=words[4].Trim(this.Invalid);
                                            }
                                            else
                                            {
                                                o.Alias=null;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        o.Alias=null;
                                    }
                                    
                                    // StartLine is the header line when it holds '{', otherwise
                                    // the first later line with '{'; if no such line exists, i
                                    // runs to lines.Length, StartLine is never set and the end
                                    // search below is skipped.
                                    if(currLine.IndexOf("{")>-1)
                                    {
                                        o.StartLine=i;
                                    }
                                    else
                                    {
                                        while(currLine.LastIndexOf("{")==-1)
                                        {
                                            i++;
                                            if(i>=lines.Length)
                                            {
                                                break;
                                            }
                                            currLine=lines[i];
                                            if(currLine.LastIndexOf("{")>-1)
                                            {
                                                o.StartLine=i;
                                            }
                                        }
                                    }
                                    // EndLine is the first line from the brace line on that
                                    // contains any '}', with no nesting count. E.g. the header at
                                    // index 0, '{' at 1, a '.ver' line at 2 and '}' at 3 give
                                    // StartLine 1 and EndLine 3, and i stays at 3 so the scan
                                    // resumes at 4; braces on one line give equal StartLine and
                                    // EndLine.
                                    if(i<lines.Length)
                                    {
                                        if(currLine.IndexOf("}")>-1)
                                        {
                                            o.EndLine=i;
                                        }
                                        else
                                        {
                                            while(currLine.LastIndexOf("}")==-1)
                                            {
                                                i++;
                                                if(i>=lines.Length)
                                                {
                                                    break;
                                                }
                                                currLine=lines[i];
                                                if(currLine.LastIndexOf("}")>-1)
                                                {
                                                    o.EndLine=i;
                                                }
                                            }
                                        }
                                    }
                                    this.AssembliesExtern.Add(o);
                                }
                                catch(Exception ex)
                                {
                                    ExceptionDialog ed=new ExceptionDialog(ex);
                                    ed.ShowDialog();
                                }
                                // Extern and ilx lines never fall through to the plain-assembly
                                // handling below, even when building their entry failed.
                                continue;
                            }

                            try
                            {
                                //bloque de declaración
                                Assembly o=new Assembly();
                                // A plain '.assembly Name' takes words[1] as its name and uses the
                                // same first-'{', first-'}' search as the extern case; a failure
                                // is shown in an ExceptionDialog and the assembly is not added.
                                o.Name=words[1].Trim(this.Invalid);
                                
                                if(currLine.IndexOf("{")>-1)
                                {
                                    o.StartLine=i;
                                }
                                else
                                {
                                    while(currLine.LastIndexOf("{")==-1)
                                    {
                                        i++;
                                        if(i>=lines.Length)
                                        {
                                            break;
                                        }
                                        currLine=lines[i];
                                        if(currLine.LastIndexOf("{")>-1)
                                        {
                                            o.StartLine=i;
                                        }
                                    }
                                }
                                if(i<lines.Length)
                                {
                                    if(currLine.IndexOf("}")>-1)
                                    {
                                        o.EndLine=i;
                                    }
                                    else
                                    {
                                        while(currLine.LastIndexOf("}")==-1)
                                        {
                                            i++;
                                            if(i>=lines.Length)
                                            {
                                                break;
                                            }
                                            currLine=lines[i];
                                            if(currLine.LastIndexOf("}")>-1)
                                            {
                                                o.EndLine=i;
                                            }
                                        }
                                    }
                                }
                                this.Assemblies.Add(o);
                            }
                            catch(Exception ex)
                            {
                                ExceptionDialog ed=new ExceptionDialog(ex);
                                ed.ShowDialog();
                            }
                        }
                        catch{}
                    }
                    //Module
                    else if(words[0]==".module")
                    {
                        try
                        {
                            // '.module extern Name' yields a ModuleExtern and '.module Name' a
                            // Module; either is a one-line declaration, so StartLine and EndLine
                            // are both i and the loop index is left alone. A bare '.module' throws
                            // on words[1] into the silent catch.
                            if(words[1]=="extern")
                            {
                                try
                                {
                                    ModuleExtern o=new ModuleExtern();
                                    o.Name=words[2].Trim(this.Invalid);
                                    o.StartLine=o.EndLine=i;
                                    this.ModulesExtern.Add(o);
                                }
                                catch(Exception ex)
                                {
                                    ExceptionDialog ed=new ExceptionDialog(ex);
                                    ed.ShowDialog();
                                }
                                continue;
                            }
                            try
                            {
                                Module o=new Module();
                                o.Name=words[1].Trim(this.Invalid);
                                o.StartLine=o.EndLine=i;
                                this.Modules.Add(o);
                            }
                            catch(Exception ex)
                            {
                                ExceptionDialog ed=new ExceptionDialog(ex);
                                ed.ShowDialog();
                            }
                        }
                        catch{}
                    }
                    //Data
                    else if(words[0]==".data")
                    {
                        try
                        {
                            //bloque de declaración
                            string dataLine="";
                            //self-contained data declaration in a single line
                            if(currLine.IndexOf("(")==-1 && currLine.IndexOf(")")==-1)
                            {
                                dataLine=currLine;
                            }
                            else if(currLine.IndexOf("(")>-1 && currLine.IndexOf(")")>-1)
                            {
                                // A line holding both parentheses is taken as complete too; only
                                // an opening parenthesis without its partner makes the declaration
                                // continue on later lines.
                                dataLine=currLine;
                            }
                            //complex data declaration
                            else if(currLine.IndexOf("(")>-1 && currLine.IndexOf(")")==-1)
                            {
                                // Following lines are appended, each trimmed with Invalid and
                                // joined by one space, up to and including the first that contains
                                // ')'; '.data D = bytearray (' plus two byte lines and a line
                                // ending ')' becomes one string built from four lines. With no ')'
                                // before the end, lines[i] throws, the entry is dropped and i is
                                // left at lines.Length, ending the scan.
                                dataLine=currLine;
                                do
                                {
                                    i++;
                                    dataLine +=" "+lines[i].Trim(this.Invalid);
                                }
                                while(lines[i].IndexOf(")")==-1);
                            }
                            Data o=this.GetDataFromString(dataLine);
                            // After a multi-line list i is the line holding ')', so StartLine and
                            // EndLine both point at the declaration's last line rather than at the
                            // '.data' line.
                            o.StartLine=o.EndLine=i;
                            this.Datas.Add(o);
                        }
                        catch{}
                    }
                    //Namespace
                    else if(words[0]==".namespace")
                    {
                        try
                        {
                            Namespace o=new Namespace();
                            o.Name=words[1].Trim(this.Invalid);
                            int startLine=0;
                            int endLine=0;
                            // The count starts at 1 so that the opening brace lifts it to 2, and
                            // the block is complete as soon as it falls back to 1.
                            int bracketCount = 1;
                            try
                            {
                                if(currLine.IndexOf("{")>-1)
                                {
                                    startLine=i;
                                }
                                else
                                {
                                    // When the header has no '{', i moves to the first line that
                                    // has one; without such a line lines[i] throws, the message
                                    // box below shows the error and i is left at lines.Length.
                                    while(lines[i].IndexOf("{")<=-1)
                                    {
                                        i++;
                                    }
                                    startLine=i;
                                }
                                // Braces are counted per line, not per character: a line
                                // containing '{' adds one and a line containing '}' subtracts one,
                                // so '{ }' on one line nets zero and '{ {' counts once. E.g.
                                // '.namespace A' at index 3, '{' at 4, '.class B' at 5, '{' at 6,
                                // '}' at 7 and '}' at 8 give counts 2, 2, 3, 2, 1 on indexes 4 to
                                // 8.
                                do
                                {
                                    if(lines[i].IndexOf("{")>-1)
                                        bracketCount++;
                                    if(lines[i].IndexOf("}")>-1)
                                        bracketCount--;
                                    i++;
                                }
                                while(bracketCount>1);
                                // Because i is incremented after every counted line, endLine is
                                // one past the closing line (9 in the example); the i-- puts i
                                // back on the closing line (8) so the outer loop's i++ resumes
                                // right after the block.
                                endLine=i;
                                if(startLine!=endLine)
                                    i--;

                                // The block's lines are rejoined with CRLF and cut to the text
                                // strictly between the first '{' and the last '}', so the header
                                // and the outer braces are dropped and only the members are
                                // parsed; in the example that is the text between the brace at
                                // index 4 and the one at 8.
                                string source="";
                                for(int i2=startLine;i2<endLine;i2++)
                                {
                                    source+=lines[i2]+"\r\n";
                                }
                                int j=source.IndexOf("{");
                                int k=source.LastIndexOf("}");
                                source=source.Substring(j+1,(k-j)-1);
                                o.StartLine=startLine;
                                o.EndLine=endLine;
                                Container real=ReturnRealNamespace(o.Name ,this);
                                o.Fill(source,startLine,real);
                            }
                            catch (Exception ex)
                            {
                                // Any failure in the brace search or the body parse is shown as a
                                // plain message box, and nothing more is done for this namespace.
                                MessageBox.Show(ex.Message);
                            }
                        }
                        catch{}
                    }
                    //Class
                    else if(words[0]==".class")
                    {
                        try
                        {
                            // A class starts as an ordinary object type with no base and no
                            // interfaces; header keywords and the base type found below may change
                            // Type and Extends.
                            Class o=new Class();
                            o.Type=ClassTypes.Object;
                            o.Extends=null;
                            o.Implements=null;
                            // oldi keeps the '.class' line so the header, which may span several
                            // lines up to the one with '{', can be rebuilt after i has moved.
                            int oldi=i;
                            //obtener control de bloque (start y end)
                            int startLine=0;
                            int endLine=0;
                            int bracketCount = 1;
                            try
                            {
                                if(currLine.IndexOf("{")>-1)
                                {
                                    startLine=i;
                                }
                                else
                                {
                                    while(lines[i].IndexOf("{")<=-1)
                                    {
                                        i++;
                                    }
                                    startLine=i;
                                }
                                // Same per-line brace count as for namespaces. The guard on i++ is
                                // met on every pass, because the first counted line contains '{'
                                // and counting stops once the count returns to 1, so endLine again
                                // lands one past the closing line and i-- returns to it.
                                do
                                {
                                    if(lines[i].IndexOf("{")>-1)
                                        bracketCount++;
                                    if(lines[i].IndexOf("}")>-1)
                                        bracketCount--;
                                    if(bracketCount>=1)
                                        i++;
                                }
                                while(bracketCount>1);
                                endLine=i;
                                if(startLine!=endLine)
                                    i--;
                            }
                            catch{}
                            // The header lines from oldi through the brace line are trimmed of
                            // whitespace and control characters and joined with single spaces, so
                            // '.class public auto ansi Foo' and 'extends [mscorlib]System.Object'
                            // on the next line become one string.
                            string line="";
                            for(int j=oldi;j<=startLine;j++)
                            {
                                line+=lines[j].Trim('\n','\r','\t','\b',' ')+" ";
                            }
                            line=this.NoCorchetes(line);
                            
                            line = line.Trim('\n','\r','\t','\b',' ');
                            string[] words2f=line.Split(' ');
                            ArrayList words2=new ArrayList(words2f);
                            ArrayList remove=new ArrayList();
                            // Attribute keywords are collected and removed by value after the
                            // loop, because an ArrayList cannot be changed while foreach
                            // enumerates it. 'interface', 'value' and 'enum' are removed too but
                            // also set Type and the base type those kinds imply; an interface gets
                            // an empty Extends instead of null.
                            foreach(string s in words2)
                            {
                                if(s=="private" || s=="public" || s=="nested" ||
                                    s=="family" || s=="assembly" ||
                                    s=="famandassem"|| s=="famorassem" || s=="auto" ||
                                    s=="sequential" || s=="explicit" || s=="abstract" ||
                                    s=="sealed" ||s=="specialname" || s=="import" ||
                                    s=="serializable" ||s=="beforefieldinit" || s=="ansi" ||
                                    s=="unicode" ||s=="autochar" || s=="rtspecialname" ||
                                    s==".class" || s=="modreq" || s=="modopt" ||
                                    s=="pinned")
                                    remove.Add(s);
                                if(s=="interface")
                                {
                                    remove.Add(s);
                                    o.Type=ClassTypes.Interface;
                                    o.Extends="";
                                }
                                if(s=="value")
                                {
                                    remove.Add(s);
                                    o.Type=ClassTypes.ValueType;
                                    o.Extends="[mscorlib]System.ValueType";
                                }
                                if(s=="enum")
                                {
                                    remove.Add(s);
                                    o.Type=ClassTypes.Enum;
                                    o.Extends="[mscorlib]System.Enum";
                                }
                            }
                            foreach(string s in remove)
                            {
                                words2.Remove(s);
                            }
                            // res ends with a space and separates the remaining words with one
                            // space each; the fixed offsets below rely on that single-space
                            // layout.
                            string res="";
                            foreach(string s in words2)
                            {
                                res+=s+" ";
                            }
                            // With both clauses the constants skip each keyword and its trailing
                            // space: 8 is the length of 'extends ' and 11 of 'implements '. 'Foo
                            // extends [mscorlib]System.Object implements IBar ' has ext 4 and imp
                            // 36, giving Name 'Foo', Extends from index 12 with length 36-4-9=23,
                            // i.e. '[mscorlib]System.Object', and Implements 'IBar'.
                            if(res.IndexOf("extends")>-1 && res.IndexOf("implements")>-1)
                            {
                                int ext=res.IndexOf("extends");
                                int imp=res.IndexOf("implements");
                                o.Name=res.Substring(0,ext-1).Trim(this.Invalid);
                                o.Extends=res.Substring(ext+8,(imp-ext-9)).Trim(this.Invalid);
                                o.Implements=res.Substring(imp+11).Trim(this.Invalid);
                            }
                            else if(res.IndexOf("extends")>-1)
                            {
                                // With only one clause the name is the text before the keyword and
                                // the rest follows it; ext-1 drops the space in front of the
                                // keyword, so 'Foo extends Bar ' gives Name 'Foo' and Extends
                                // 'Bar'.
                                int ext=res.IndexOf("extends");
                                o.Name=res.Substring(0,ext-1).Trim(this.Invalid);
                                o.Extends=res.Substring(ext+8).Trim(this.Invalid);
                            }
                            else if(res.IndexOf("implements")>-1)
                            {
                                int imp=res.IndexOf("implements");
                                o.Name=res.Substring(0,imp-1).Trim(this.Invalid);
                                o.Implements=res.Substring(imp+11).Trim(this.Invalid);
                            }
                            else if(res.IndexOf("{")>-1)
                            {
                                // With neither clause, a '{' still in the header ends the name and
                                // impl-1 drops the space before it: 'Foo { ' gives 'Foo'.
                                // Otherwise the whole remaining text is the name.
                                int impl=res.IndexOf("{");
                                o.Name=res.Substring(0,impl-1).Trim(this.Invalid);
                            }
                            else
                            {
                                o.Name=res.Trim(this.Invalid);
                            }
                            // The parsed base type overrides what the keywords decided: exact
                            // matches on System.ValueType, System.Enum, System.Delegate or
                            // System.MulticastDelegate, spelled with the '[mscorlib]' prefix, set
                            // ValueType, Enum or Delegate; any other base leaves Type as it was.
                            if(o.Extends=="[mscorlib]System.ValueType")
                            {
                                o.Type=ClassTypes.ValueType;
                            }
                            if(o.Extends=="[mscorlib]System.Enum")
                            {
                                o.Type=ClassTypes.Enum;
                            }
                            if(o.Extends=="[mscorlib]System.Delegate"  || o.Extends=="[mscorlib]System.MulticastDelegate")
                            {
                                o.Type=ClassTypes.Delegate;
                            }

                            try
                            {
                                // The body text is built and cut between the first '{' and the
                                // last '}' as for namespaces, then handed with the block's start
                                // index to the class's own Fill; if that throws, the class keeps
                                // only its header data but is still added below.
                                string source="";
                                if(startLine==endLine)
                                {
                                    source=lines[i];
                                }
                                else
                                {
                                    for(int i2=startLine;i2<endLine;i2++)
                                    {
                                        source+=lines[i2]+"\r\n";
                                    }
                                }
                                int j=source.IndexOf("{");
                                int k=source.LastIndexOf("}");
                                source=source.Substring(j+1,(k-j)-1);
                                o.StartLine=startLine;
                                o.EndLine=endLine;
                                o.Fill(source,startLine);
                            }
                            catch{}

                            //Name and generic
                            string classname=o.Name;
                            // Type parameters are split off the name unless the angle brackets
                            // belong to a name quoted with single quotes or the name contains
                            // <PrivateImplementationDetails>. The first '<' through the first '>'
                            // is taken: 'List<T>' gives the spec '<T>', parsed by
                            // GenericSpec.ReturnFromSpec, and Name 'List'.
                            if(classname.IndexOf("<")!=-1 && classname.IndexOf(">")!=-1 
                                && classname.IndexOf("'<")==-1 && classname.IndexOf(">'")==-1
                                && classname.IndexOf("<PrivateImplementationDetails>")==-1)
                            {
                                //Generic
                                int pos1=0;
                                int pos2=0;
                                pos1=classname.IndexOf("<");
                                pos2=classname.IndexOf(">");
                                string generic=classname.Substring(pos1,(pos2-pos1+1));
                                o.Generics=GenericSpec.ReturnFromSpec(generic);
                                o.Name=o.Name.Replace(generic,"").Trim();
                            }

                            // A class already listed under the same name is replaced, so the last
                            // declaration of a name wins; since every add removes its predecessor,
                            // at most one match can exist. The comparison uses the name after
                            // generic parameters were removed.
                            Class remove2=null;
                            foreach(Class cla in this.Classes)
                            {
                                if(cla.Name==o.Name)
                                {
                                    remove2=cla;
                                }
                            }
                            if(remove2!=null)
                            {
                                this.Classes.Remove(remove2);
                            }

                            this.Classes.Add(o);
                        }
                        catch{}
                    }
                    //Method
                    else if(words[0]==".method")
                    {
                        string source="";
                        bool insideBrackets=false;
                        // Unlike a class, a method is added to Methods even when the brace search
                        // or the header parsing throws; it then keeps only the values set before
                        // the failure.
                        Method o=new Method();
                        int oldi=i;
                        //Get block control
                        int startLine=0;
                        int endLine=0;
                        int bracketCount = 1;
                        // If no '{' follows the header, lines[i] throws past the end; the empty
                        // catch leaves startLine 0 and source empty, and since i equals
                        // lines.Length the scan ends after this method is added.
                        try
                        {
                            if(currLine.IndexOf("{")>-1)
                            {
                                startLine=i;
                            }
                            else
                            {
                                while(lines[i].IndexOf("{")<=-1)
                                {
                                    i++;
                                }
                                startLine=i;
                            }
                            // Same per-line brace count as for classes, so endLine is one past the
                            // closing line and i is moved back onto it.
                            do
                            {
                                if(lines[i].IndexOf("{")>-1)
                                    bracketCount++;
                                if(lines[i].IndexOf("}")>-1)
                                    bracketCount--;
                                if(bracketCount>=1)
                                    i++;
                            }
                            while(bracketCount>1);
                            endLine=i;
                            if(startLine!=endLine)
                                i--;

                            if(startLine==endLine)
                            {
                                source=lines[i];
                            }
                            else
                            {
                                for(int i2=startLine;i2<endLine;i2++)
                                {
                                    source+=lines[i2]+"\r\n";
                                }
                            }
                            // source now holds the body between the outer braces; it is parsed
                            // only after the header below has been decoded.
                            int j=source.IndexOf("{");
                            int k=source.LastIndexOf("}");
                            source=source.Substring(j+1,(k-j)-1);

                        }
                        catch
                        {
                        }
                        // The header is rebuilt from oldi through the brace line exactly as for
                        // classes before its words are filtered.
                        string line="";
                        for(int j=oldi;j<=startLine;j++)
                        {
                            line+=lines[j].Trim('\n','\r','\t','\b',' ')+" ";
                        }
                        
                        line=this.NoCorchetes(line);
                        line = line.Trim('\n','\r','\t','\b',' ');
                        string[] words2f=line.Split(' ');
                        ArrayList words2=new ArrayList(words2f);
                        ArrayList remove=new ArrayList();
                        // Words are trimmed with Invalid before comparison. A word containing
                        // pinvokeimpl, marshal, modopt or modreq opens a parenthesised clause: it
                        // and every following word are dropped until one contains ')'. E.g.
                        // 'pinvokeimpl("lib"' then 'winapi)' are both removed, while
                        // 'marshal(int32)' closes at once.
                        for(int i2=0;i2<words2.Count;i2++)
                        {
                            string s=((string)words2[i2]).Trim(this.Invalid);
                            if(!insideBrackets)
                            {
                                if(s.IndexOf("pinvokeimpl")>-1 || s.IndexOf("marshal")>-1 ||
                                    s.IndexOf("modopt")>-1 || s.IndexOf("modreq")>-1)
                                {
                                    remove.Add(s);
                                    insideBrackets=true;
                                    if(s.IndexOf(")")>-1)
                                    {
                                        insideBrackets=false;
                                    }
                                }
                                // Access, contract, implementation and calling-convention keywords
                                // are dropped so that only the return type, the name and the
                                // parameter list remain in res.
                                if(s=="privatescope" || s=="private" || s== "famandassem" ||
                                    s=="family" || s=="assembly" || s=="famorassem" ||
                                    s=="public" || s == "static" || s == "final" || s == "virtual" || s == "hidebysig" ||
                                    s == "newslot" || s == "abstract" || s == "specialname" || s == "reqsecobj" ||
                                    s == "cil" || s == "native" || s == "optil" || s == "runtime" || s == "managed" ||
                                    s == "unmanaged" || s == "forwardref" || s == "preservesig" || s == "internalcall" ||
                                    s == "synchronized" || s == "noinlining" || s == "instance" || s == "cdecl" ||
                                    s == "fastcall" || s == "stdcall" || s == "thiscall" || s == "vararg" ||
                                    s == ".method" || s == "pinned" || s == "explicit" || s == "rtspecialname")
                                {
                                    remove.Add(s);
                                }
                            }
                            else
                            {
                                remove.Add(s);
                                if(s.IndexOf(")")>-1)
                                {
                                    insideBrackets=false;
                                }
                            }
                        }
                        // ArrayList.Remove deletes the first equal item, so each collected word
                        // removes one occurrence from words2.
                        foreach(string s in remove)
                        {
                            words2.Remove(s);
                        }
                        string res="";
                        foreach(string s in words2)
                        {
                            res+=s+" ";
                        }
                        try
                        {
                            //generic
                            if(res.IndexOf("<")!=-1 && res.IndexOf(">")!=-1)
                            {
                                //error, retorno de bool<class [mscorlib]Stream.Stream>
                                //solución parcial
                                string name=res.Substring(0,res.LastIndexOf("(")).Trim();
                                // Only a '<...>' at the very end of the text before the last '('
                                // counts as the method's own type parameters, so angle brackets
                                // that occur only inside the return type are left alone. '!!0
                                // Foo<T>(!!0 x) ' has the prefix '!!0 Foo<T>', whose last '<'
                                // starts '<T>'; that spec goes to GenericSpec.ReturnFromSpec and
                                // res becomes '!!0 Foo(!!0 x) '.
                                if(name[name.Length-1]=='>')
                                {
                                    int pos1=name.LastIndexOf("<");
                                    int gt=name.LastIndexOf(">");
                                    string generic=name.Substring(pos1,(gt-pos1+1));
                                    res=res.Replace(generic,"");
                                    o.Generics=GenericSpec.ReturnFromSpec(generic);
                                }
                            }

                            int pos;
                            int pos2=0;
                            pos=res.LastIndexOf("(");
                            int pos3=0;
                            int acum2=pos;
                            int offset=0;
                            // pos is the last '(' and offset counts the spaces between the name
                            // and it: in 'void Foo (int32 a) ' pos is 9 and one space precedes it,
                            // so offset becomes 1. Without any '(' pos is -1 and the indexing
                            // throws into the empty catch.
                            while(res[acum2-1]==' ')
                            {
                                offset++;
                                acum2--;
                            }

                            // The extra step makes the backward scan start on the name's last
                            // character (index 7 here) rather than on the gap at index 8, which
                            // would end the scan at once with an empty name. With no gap offset
                            // stays 0 and the scan starts on '(' itself, which is not a space.
                            if(offset>0)
                                offset++;
                            // The first space found scanning back marks the start of the name:
                            // index 4 in the example, so pos3 is 4. Index 0 is never tested, so
                            // with no space before the name pos3 stays 0, the whole prefix becomes
                            // the name and the return type is empty.
                            for(int j=pos-offset;j>0;j--)
                            {
                                if(res[j]==' ')
                                {
                                    pos3=j;
                                    break;
                                }
                            }
                            // Name is the slice from pos3 up to '(' and ReturnType everything
                            // before pos3, both trimmed: 'Foo' and 'void' in the example. A return
                            // type with spaces, such as 'class [mscorlib]System.String', stays
                            // whole because only the space right before the name splits.
                            o.Name=res.Substring(pos3,pos-pos3).Trim(this.Invalid);
                            o.ReturnType=res.Substring(0,pos3).Trim(this.Invalid);
                            pos=res.LastIndexOf("(");
                            pos2=res.LastIndexOf(")");
                            // ParamSignature is the text between the last '(' and the last ')',
                            // 'int32 a' in the example, and an empty string for '()'.
                            o.ParamSignature=res.Substring(pos+1,(pos2-pos-1)).Trim(this.Invalid);
                            o.StartLine=startLine;
                            o.EndLine=endLine;

                            // The body is parsed only once the header has been decoded, so a
                            // header that throws leaves the method without a parsed body.
                            o.Fill(source,startLine);
                        }
                        catch
                        {
                        }

                        this.Methods.Add(o);
                    }
                    //Field
                    else if(words[0]==".field")
                    {
                        // Lines that start with '+' after trimming continue a split string: each
                        // is folded into currLine by dropping the closing quote at the end of the
                        // current text and the '+' and opening quote at the start of the next.
                        // E.g. '.field ... = "ab"' followed by '+ "cd"' becomes '... = "abcd"'.
                        while(i+1<lines.Length && lines[i+1].Trim(this.Invalid).IndexOf("+")==0)
                        {
                            
                            //nueva estrategia a partir de .field, solo se evalua el primer string hasta que termina, agregándole los demás
                            currLine=currLine.TrimEnd('\r','\n',' ').TrimEnd('"');
                            string nextLine=lines[i+1];
                            nextLine=nextLine.TrimStart('\t',' ','+').TrimStart('"');
                            currLine+=nextLine;
                            // Stops when the next line would be the last one, keeping lines[i+1]
                            // in range.
                            if(lines.Length-2<=i)
                                break;
                            i++;
                        }
                        string nofield = "";
                        Field o = new Field();
                        o.FieldType = FieldTypes.Normal;
                        // StartLine and EndLine both take i as the folding loop left it, which is
                        // past the '.field' line when continuation lines were joined.
                        o.StartLine=o.EndLine=i;
                        bool insideBrackets=false;

                        words=currLine.Split(' ');
                        ArrayList words2=new ArrayList(words);
                        ArrayList remove=new ArrayList();
                        try
                        {
                            // Same parenthesised-clause skipping as for methods, for marshal,
                            // modopt and modreq, but the words are compared untrimmed; the keyword
                            // list holds the field attributes, leaving type, name and any ' at '
                            // or '=' part in nofield.
                            foreach(string s in words2)
                            {
                                if(insideBrackets)
                                {
                                    remove.Add(s);
                                    if(s.IndexOf(")")>-1)
                                    {
                                        insideBrackets=false;
                                    }
                                }
                                else
                                {
                                    if(s.IndexOf("marshal")>-1 || s.IndexOf("modopt")>-1 ||
                                        s.IndexOf("modreq")>-1)
                                    {
                                        remove.Add(s);
                                        insideBrackets=true;
                                        if(s.IndexOf(")")>-1)
                                        {
                                            insideBrackets=false;
                                        }
                                    }
                                    if(s=="private" || s== "public" || s== "compilercontrolled" ||
                                        s=="family" || s=="assembly" || s=="famandassem" || s=="famorassem" ||
                                        s=="privatescope" || s == "static" || s == "initonly" || s == "literal" || 
                                        s == "nonserialized" || s == ".field" || s == "rtspecialname" || s == "specialname"
                                        || s == "pinned")
                                    {
                                        remove.Add(s);
                                    }
                                }
                            }
                            foreach(string s in remove)
                            {
                                words2.Remove(s);
                            }
                            foreach(string s in words2)
                            {
                                nofield+=s+" ";
                            }
                            nofield=nofield.Trim(this.Invalid);
                        }
                        catch
                        {
                        }
                        string type="";
                        string value="";
                        // Three forms are told apart: plain 'type name', 'type name at label' for
                        // data-backed fields and 'type name = value' for constants; ' at ' is
                        // tested first, so text containing both is read as a data label.
                        if(nofield.LastIndexOf(" at ")==-1 && nofield.LastIndexOf("=")==-1)
                        {
                            type=nofield;
                            o.LabelOrValue=null;
                        }
                        else if(nofield.LastIndexOf(" at ")>-1)
                        {
                            // small is the "at" of the " at " found above.
                            int small=nofield.LastIndexOf(" at ")+1;
                            // small is the index of 'at'; the type ends before the space that
                            // precedes it and the label starts after 'at '. 'int32 X at D_0001'
                            // gives small 8, type 'int32 X' and LabelOrValue 'D_0001'.
                            type=nofield.Substring(0,small-1).Trim(this.Invalid);
                            o.FieldType=FieldTypes.DataLabel;
                            value=nofield.Substring(small+3).Trim(this.Invalid);
                            o.LabelOrValue=value;
                        }
                        else if(nofield.IndexOf("=")>-1)
                        {
                            // The type ends one character before '=' and the value starts two
                            // after it, which fits the spaced form ' = '; 'int32 X = int32(5)' has
                            // '=' at 8, giving type 'int32 X' and value 'int32(5)'. Only the first
                            // '=' counts.
                            int small=nofield.IndexOf("=");
                            type=nofield.Substring(0,small-1).Trim(this.Invalid);
                            o.FieldType=FieldTypes.Value;
                            value=nofield.Substring(small+2).Trim(this.Invalid);
                            o.LabelOrValue=value;
                        }
                        try
                        {
                            // The last space separates Name from Type: 'int32 X' gives Name 'X'
                            // and Type 'int32'. With no space small is -1, so Name takes the whole
                            // text and the Type slice throws into the empty catch, leaving Type
                            // unassigned here.
                            int small=type.LastIndexOf(" ");
                            o.Name=type.Substring(small+1).Trim(this.Invalid);
                            o.Type=type.Substring(0,small).Trim(this.Invalid);
                        }
                        catch
                        {
                        }
                        // The field is added whatever the slicing above achieved.
                        this.Fields.Add(o);
                    }
                    //Closure
                    else if(words[0]==".closure")
                    {
                        // Closures are parsed only when IntelliSense.ILXSupport is on; otherwise
                        // the line matches nothing and is skipped. The handling copies .method
                        // except that no return type is kept and the parenthesised text after the
                        // name becomes Environment.
                        if(IntelliSense.ILXSupport)
                        {
                            string source="";
                            bool insideBrackets=false;
                    
                            Closure o=new Closure();
                            int oldi=i;
                            //Get block control
                            int startLine=0;
                            int endLine=0;
                            int bracketCount = 1;
                            try
                            {
                                if(currLine.IndexOf("{")>-1)
                                {
                                    startLine=i;
                                }
                                else
                                {
                                    while(lines[i].IndexOf("{")<=-1)
                                    {
                                        i++;
                                    }
                                    startLine=i;
                                }
                                do
                                {
                                    if(lines[i].IndexOf("{")>-1)
                                        bracketCount++;
                                    if(lines[i].IndexOf("}")>-1)
                                        bracketCount--;
                                    if(bracketCount>=1)
                                        i++;
                                }
                                while(bracketCount>1);
                                endLine=i;
                                if(startLine!=endLine)
                                    i--;

                                if(startLine==endLine)
                                {
                                    source=lines[i];
                                }
                                else
                                {
                                    for(int i2=startLine;i2<endLine;i2++)
                                    {
                                        source+=lines[i2]+"\r\n";
                                    }
                                }
                                int j=source.IndexOf("{");
                                int k=source.LastIndexOf("}");
                                source=source.Substring(j+1,(k-j)-1);

                            }
                            catch
                            {
                            }
                            string line="";
                            for(int j=oldi;j<=startLine;j++)
                            {
                                line+=lines[j].Trim('\n','\r','\t','\b',' ')+" ";
                            }
                            line=this.NoCorchetes(line);
                            line = line.Trim('\n','\r','\t','\b',' ');
                            string[] words2f=line.Split(' ');
                            ArrayList words2=new ArrayList(words2f);
                            ArrayList remove=new ArrayList();
                            for(int i2=0;i2<words2.Count;i2++)
                            {
                                string s=((string)words2[i2]).Trim(this.Invalid);
                                if(!insideBrackets)
                                {
                                    if(s.IndexOf("pinvokeimpl")>-1 || s.IndexOf("marshal")>-1 ||
                                        s.IndexOf("modopt")>-1 || s.IndexOf("modreq")>-1)
                                    {
                                        remove.Add(s);
                                        insideBrackets=true;
                                        if(s.IndexOf(")")>-1)
                                        {
                                            insideBrackets=false;
                                        }
                                    }
                                    if(s=="privatescope" || s=="private" || s== "famandassem" ||
                                        s=="family" || s=="assembly" || s=="famorassem" ||
                                        s=="public" || s == "static" || s == "final" || s == "virtual" || s == "hidebysig" ||
                                        s == "newslot" || s == "abstract" || s == "specialname" || s == "reqsecobj" ||
                                        s == "cil" || s == "native" || s == "optil" || s == "runtime" || s == "managed" ||
                                        s == "unmanaged" || s == "forwardref" || s == "preservesig" || s == "internalcall" ||
                                        s == "synchronized" || s == "noinlining" || s == "instance" || s == "cdecl" ||
                                        s == "fastcall" || s == "stdcall" || s == "thiscall" || s == "vararg" ||
                                        s == ".method" || s == "pinned" || s == "explicit" || s == "rtspecialname")
                                    {
                                        remove.Add(s);
                                    }
                                }
                                else
                                {
                                    remove.Add(s);
                                    if(s.IndexOf(")")>-1)
                                    {
                                        insideBrackets=false;
                                    }
                                }
                            }
                            foreach(string s in remove)
                            {
                                words2.Remove(s);
                            }
                            string res="";
                            foreach(string s in words2)
                            {
                                res+=s+" ";
                            }
                            try
                            {
                                //generic
                                if(res.IndexOf("<")!=-1 && res.IndexOf(">")!=-1)
                                {
                                    //error, retorno de bool<class [mscorlib]Stream.Stream>
                                    //solución parcial
                                    string name=res.Substring(0,res.LastIndexOf("(")).Trim();
                                    if(name[name.Length-1]=='>')
                                    {
                                        int pos1=name.LastIndexOf("<");
                                        int gt=name.LastIndexOf(">");
                                        string generic=name.Substring(pos1,(gt-pos1+1));
                                        res=res.Replace(generic,"");
                                        o.Generics=GenericSpec.ReturnFromSpec(generic);
                                    }
                                }

                                int pos;
                                int pos2=0;
                                pos=res.LastIndexOf("(");
                                int pos3=0;
                                int acum2=pos;
                                int offset=0;
                                while(res[acum2-1]==' ')
                                {
                                    offset++;
                                    acum2--;
                                }
                                if(offset>0)
                                    offset++;
                                for(int j=pos-offset;j>0;j--)
                                {
                                    if(res[j]==' ')
                                    {
                                        pos3=j;
                                        break;
                                    }
                                }
                                // '.closure' is not among the removed keywords, so it stays at the
                                // front of res, but it falls in the discarded prefix before pos3:
                                // '.closure Foo(int32 x) ' gives pos3 8 and Name 'Foo'.
                                o.Name=res.Substring(pos3,pos-pos3).Trim(this.Invalid);
                                pos=res.LastIndexOf("(");
                                pos2=res.LastIndexOf(")");
                                // Environment is the text between the last '(' and the last ')',
                                // 'int32 x' in that example.
                                o.Environment=res.Substring(pos+1,(pos2-pos-1)).Trim(Invalid);
                                o.StartLine=startLine;
                                o.EndLine=endLine;

                                // As with methods, the body is parsed only after the header, and
                                // the closure is added to Closures even if either step failed.
                                o.Fill(source,startLine);
                            }
                            catch
                            {
                            }

                            this.Closures.Add(o);
                        }
                    }
                    //Classunion
                    else if(words[0]==".classunion")
                    {
                        // Class unions are also parsed only with ILX support; they reuse the class
                        // header logic but without extends/implements handling or type changes.
                        if(IntelliSense.ILXSupport)
                        {
                            try 
                            {
                                Classunion o=new Classunion();
                                // '.classunion' is erased from the array element and from the
                                // working copy before the header is rebuilt from lines
                                // oldi..startLine, because the keyword filter below only removes
                                // '.class' and the directive would otherwise end up in the name.
                                lines[i]=lines[i].Replace(".classunion","");
                                currLine=currLine.Replace(".classunion","").Trim();
                                int oldi=i;
                                //obtener control de bloque (start y end)
                                int startLine=0;
                                int endLine=0;
                                int bracketCount = 1;
                                try
                                {
                                    if(currLine.IndexOf("{")>-1)
                                    {
                                        startLine=i;
                                    }
                                    else
                                    {
                                        while(lines[i].IndexOf("{")<=-1)
                                        {
                                            i++;
                                        }
                                        startLine=i;
                                    }
                                    // Same per-line brace count as for classes, leaving endLine
                                    // one past the closing line and i back on it.
                                    do
                                    {
                                        if(lines[i].IndexOf("{")>-1)
                                            bracketCount++;
                                        if(lines[i].IndexOf("}")>-1)
                                            bracketCount--;
                                        if(bracketCount>=1)
                                            i++;
                                    }
                                    while(bracketCount>1);
                                    endLine=i;
                                    if(startLine!=endLine)
                                        i--;
                                }
                                catch
                                {
                                }
                                string line="";
                                for(int j=oldi;j<=startLine;j++)
                                {
                                    line+=lines[j].Trim('\n','\r','\t','\b',' ')+" ";
                                }
                                line=this.NoCorchetes(line);
                                line = line.Trim('\n','\r','\t','\b',' ');
                                string[] words2f=line.Split(' ');
                                ArrayList words2=new ArrayList(words2f);
                                ArrayList remove=new ArrayList();
                                foreach(string s in words2)
                                {
                                    if(s=="private" || s=="public" || s=="nested" ||
                                        s=="family" || s=="assembly" ||
                                        s=="famandassem"|| s=="famorassem" || s=="auto" ||
                                        s=="sequential" || s=="explicit" || s=="abstract" ||
                                        s=="sealed" ||s=="specialname" || s=="import" ||
                                        s=="serializable" ||s=="beforefieldinit" || s=="ansi" ||
                                        s=="unicode" ||s=="autochar" || s=="rtspecialname" ||
                                        s==".class" || s=="modreq" || s=="modopt" ||
                                        s=="pinned")
                                        remove.Add(s);
                                }
                                foreach(string s in remove)
                                {
                                    words2.Remove(s);
                                }
                                string res="";
                                foreach(string s in words2)
                                {
                                    res+=s+" ";
                                }
                                // The name ends before any '{' left in the header, dropping the
                                // space in front of it; otherwise the whole remaining text is the
                                // name.
                                if(res.IndexOf("{")>-1)
                                {
                                    int li=res.IndexOf("{");
                                    o.Name=res.Substring(0,li-1).Trim(this.Invalid);
                                }
                                else
                                {
                                    o.Name=res.Trim(this.Invalid);
                                }
                                try
                                {
                                    string source="";
                                    if(startLine==endLine)
                                    {
                                        source=lines[i];
                                    }
                                    else
                                    {
                                        for(int i2=startLine;i2<endLine;i2++)
                                        {
                                            source+=lines[i2]+"\r\n";
                                        }
                                    }
                                    int j=source.IndexOf("{");
                                    int k=source.LastIndexOf("}");
                                    source=source.Substring(j+1,(k-j)-1);
                                    o.StartLine=startLine;
                                    o.EndLine=endLine;
                                    // The body goes to the class union's own Fill after being cut
                                    // between its outer braces; a failure there leaves it with its
                                    // name only but still lets it be added.
                                    o.Fill(source,startLine);
                                }
                                catch
                                {
                                }

                                //Name and generic
                                string classname=o.Name;
                                // Any '<'...'>' pair is split off as a generic spec, without the
                                // quoted-name and <PrivateImplementationDetails> exclusions used
                                // for classes; 'Option<T>' gives Name 'Option'.
                                if(classname.IndexOf("<")!=-1 && classname.IndexOf(">")!=-1)
                                {
                                    //Generic
                                    int pos1=0;
                                    int pos2=0;
                                    pos1=classname.IndexOf("<");
                                    pos2=classname.IndexOf(">");
                                    string generic=classname.Substring(pos1,(pos2-pos1+1));
                                    o.Generics=GenericSpec.ReturnFromSpec(generic);
                                    o.Name=o.Name.Replace(generic,"").Trim();
                                }

                                // Class unions are not checked for duplicate names, so each
                                // declaration adds an entry; a failure outside the inner catches
                                // skips the entry.
                                this.Classunions.Add(o);
                            }
                            catch 
                            {
                            }
                        }
                    }
                    else if(words[0]==".mresource")
                    {
                        try
                        {
                            Resource o=new Resource();
                            // The name is the third space-separated word, so a '.mresource' line
                            // with fewer than three words throws into the empty catch and is
                            // skipped.
                            o.Name=words[2].Trim(this.Invalid);
                            if(currLine.IndexOf("{")>-1)
                            {
                                o.StartLine=i;
                            }
                            else
                            {
                                // The start and end searches mirror the assembly handler with
                                // do/while loops: StartLine is the first line with '{' and EndLine
                                // the first line from there with any '}', without nesting.
                                do
                                {
                                    i++;
                                    if(i>=lines.Length)
                                    {
                                        break;
                                    }
                                    currLine=lines[i];
                                    if(currLine.LastIndexOf("{")>-1)
                                    {
                                        o.StartLine=i;
                                    }
                                }
                                while(currLine.LastIndexOf("{")==-1);
                            }
                            if(i<lines.Length)
                            {
                                if(currLine.IndexOf("}")>-1)
                                {
                                    o.EndLine=i;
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
                                        currLine=lines[i];
                                        if(currLine.LastIndexOf("}")>-1)
                                        {
                                            o.EndLine=i;
                                        }
                                    }
                                    while(currLine.LastIndexOf("}")==-1);
                                }
                            }
                            // i sits on the closing-brace line itself here, so the decrement makes
                            // the outer loop's i++ visit that line again; when both braces share a
                            // line, i is left alone and the scan moves on.
                            if(o.StartLine!=o.EndLine)
                                i--;
                            this.Resources.Add(o);
                        }
                        catch{}
                    }
                    else if(words[0]==".file" && currLine.IndexOf("alignment")<=-1)
                    {
                        // '.file alignment' is a different directive, so lines mentioning
                        // 'alignment' never reach here; each '.file' is a one-line entry with
                        // StartLine equal to EndLine.
                        File o=new File();
                        // Flags and sub-directives are removed by text replacement and the first
                        // whitespace-separated word becomes the name; Split with an empty
                        // separator array splits on any white space. '.file nometadata Data.bin
                        // .hash = (12 34)' reduces to 'Data.bin  = (12 34)', giving Name
                        // 'Data.bin'.
                        string name=currLine.Replace("nometadata ","");
                        name=name.Replace(".entrypoint","");
                        name=name.Replace(".file ","");
                        name=name.Replace(".hash","").Trim(this.Invalid);
                        o.StartLine=o.EndLine=i;
                        o.Name=name.Split(new char[0])[0];
                        o.Hash=null;
                        if(name.IndexOf("(")>-1 && name.IndexOf(")")>-1)
                        {
                            // Hash is the text between the first '(' and the first ')', '12 34' in
                            // that example; without both parentheses it stays null.
                            o.Hash=name.Substring(name.IndexOf("(")+1,name.IndexOf(")")-name.IndexOf("(")-1).Trim(this.Invalid);
                        }
                        this.Files.Add(o);
                    }
                }
            }
            catch{}
        }
        //Contained Objects
        public ArrayList Assemblies=new ArrayList();
        /// <summary>
        /// Each list holds one kind of entry created by Fill, external assembly references here;
        /// Fill clears and refills them on every call while the list objects themselves are kept.
        /// </summary>
        public ArrayList AssembliesExtern=new ArrayList();
        public ArrayList Modules=new ArrayList();
        public ArrayList ModulesExtern=new ArrayList();
        /// <summary>
        /// One Data per '.data' declaration; multi-line declarations are recorded at their last
        /// line.
        /// </summary>
        public ArrayList Datas=new ArrayList();
        /// <summary>
        /// After Fill this holds at most one class per name, the last declaration of that name.
        /// </summary>
        public ArrayList Classes=new ArrayList();
        /// <summary>
        /// Includes methods whose header or body could not be fully parsed.
        /// </summary>
        public ArrayList Methods=new ArrayList();
        public ArrayList Fields=new ArrayList();
        /// <summary>
        /// Resource entries span the lines from their first '{' to their first '}'.
        /// </summary>
        public ArrayList Resources=new ArrayList();
        public ArrayList Files=new ArrayList();
        /// <summary>
        /// Filled only while IntelliSense.ILXSupport is on, like Classunions below.
        /// </summary>
        public ArrayList Closures=new ArrayList();
        public ArrayList Classunions=new ArrayList();
    }
}

/*
 * Parses the text of an IL namespace block line by line and files the classes, closures, class
 * unions and nested namespaces it finds into a Namespace tree. The three-argument Fill first picks
 * a target for the results: a namespace of the same name already in the parent, or this object
 * after it is emptied. For each directive it finds, the brace-delimited block is located by
 * counting lines that contain braces. The header lines are reduced to a name, base types and
 * generic parameters, and the inner body goes to the item's own Fill with a line offset, so
 * positions stay in file coordinates. Nested namespaces recurse into this same method, and a new
 * namespace joins its parent's Namespaces list only after its whole body is parsed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ILIDE;

namespace Parser
{
    /// <summary>
    /// Represents a .namespace object
    /// </summary>
    public class Namespace : Container
    {
        /// <summary>
        /// List with all the classes of this namespace
        /// </summary>
        public ArrayList Classes = new ArrayList();
        /// <summary>
        /// Holds Closure objects found in .closure blocks; filled only while
        /// IntelliSense.ILXSupport is true, and appended to with no check for an earlier entry of
        /// the same name.
        /// </summary>
        public ArrayList Closures = new ArrayList();
        /// <summary>
        /// Holds Classunion objects found in .classunion blocks; like Closures, filled only under
        /// IntelliSense.ILXSupport and never de-duplicated by name.
        /// </summary>
        public ArrayList Classunions = new ArrayList();

        /// <summary>
        /// Do not use
        /// </summary>
        public override void Fill(string text, int initLine)
        {
            // This overload has no parent to merge into, so it parses nothing and only shows a
            // message box; callers must use the overload that takes a Container.
            MessageBox.Show("You shouldn't do that");
        }
        
        /// <summary>
        /// Fills this object with values from the text parameter
        /// </summary>
        /// <remarks>
        /// Remember to numerate the lines offsetting initLine.
        /// If you are analyzing a global parameter file, initLine should be 0.
        /// <para>The parent parameter is the container that includes this namespace,
        /// it is useful when trying to replace information in parent namespaces.</para>
        /// </remarks>
        public void Fill(string text, int initLine, Container parent)
        {
            //Remove dotted namespace
            if(this.Name.IndexOf(".")>-1)
            {
                // Only the part after the last dot is kept, so a name like A.B.C becomes C; the
                // replacement search below and the parent's list both compare this short name.
                this.Name = this.Name.Substring(this.Name.LastIndexOf(".")+1);
            }

            //Look for replacement
            Namespace replacement = new Namespace();
            bool isreplacement = false;
            // When a namespace appears again in the same parent, for example in two separate
            // blocks, the first entry in parent.Namespaces with an equal name becomes the merge
            // target, and this object is used only to run the parse.
            foreach(Namespace n in parent.Namespaces)
            {
                if(n.Name == this.Name)
                {
                    replacement = n;
                    isreplacement = true;
                    break;
                }
            }
            // A new namespace starts empty: nested namespaces, classes, closures and class unions
            // are cleared before any parsing.
            if(!isreplacement)
            {
                // From here on, everything found is added to replacement, which is either this
                // object or the earlier namespace of the same name.
                replacement = this;
                this.Namespaces.Clear();
                this.Classes.Clear();
                this.Closures.Clear();
                this.Classunions.Clear();
            }

            //Begin Analysis
            string s = text;
            // Lines are split on '\n' only, so a trailing '\r' stays on each raw line; the loop
            // index i is also moved forward inside the branches to skip whole blocks once they are
            // parsed.
            string[] lines = s.Split('\n');

            for(int i=0;i<lines.Length;i++)
            {
                string line = lines[i].Trim(Invalid);
                // Splitting on single spaces means the directive must be the first word of the
                // trimmed line, and a namespace name must follow it after exactly one space.
                string[] Token = line.Split(' ');

                //Parse NAMESPACE
                if(Token[0]==".namespace")
                {
                    //analize namespace
                    try
                    {
                        // Each nested namespace is parsed into a fresh object; its own Fill
                        // decides whether it is kept or merged into an existing one.
                        Namespace child = new Namespace();
                        child.Name = Token[1].Trim(Invalid);
                        int startline=0, endline=0;
                        // open starts at 1 and the line with the opening brace raises it to 2, so
                        // the block ends when the count falls back to 1. A line counts once for
                        // '{' and once for '}', however many braces it holds, so a line with both
                        // leaves the count unchanged.
                        int open = 1;

                        //Searches end or start of the namespace block
                        try
                        {
                            if(line.IndexOf("{") > -1)
                            {
                                startline = i;
                            }
                            else
                            {
                                // When the directive line has no brace, i moves forward to the
                                // first line that contains one, and that line becomes startline.
                                while(lines[i].IndexOf("{")<=-1)
                                {
                                    i++;
                                }
                                startline = i;
                            }
                        
                            do
                            {
                                if(lines[i].IndexOf("{")>-1)
                                {
                                    open++;
                                }
                                if(lines[i].IndexOf("}")>-1)
                                {
                                    open--;
                                }
                                i++;
                            }while(open >1);
                            endline = i;
                            if(startline!=endline)
                            {
                                // Stepping back one line lets the for loop's own i++ land on the
                                // first line after the block instead of skipping it.
                                i--;
                            }
                        }
                        catch{}

                        //Arma el text sin Token[0] ni Token[1]
                        string body = "";
                        // endline is exclusive, so the body covers startline through the
                        // closing-brace line, rejoined with carriage return and line feed.
                        for(int j=startline; j<endline; j++)
                        {
                            body += lines[j]+"\r\n";
                        }

                        int s1 = body.IndexOf("{");
                        int s2 = body.LastIndexOf("}");
                        // Only the text between the first '{' and the last '}' is kept, which
                        // drops the header and the closing brace; with no '}' at all the length is
                        // negative, Substring throws and the outer catch drops the child.
                        body = body.Substring(s1+1, s2-s1-1);

                        // Adding initLine turns indices inside this body into positions in the
                        // whole file.
                        child.StartLine = startline + initLine;
                        child.EndLine = endline + initLine;

                        // ReturnRealNamespace chooses, from the child's name and this namespace,
                        // the container the child is filled into; the cast requires it to be a
                        // Namespace, and the child then adds itself to that container's Namespaces
                        // unless it merges into an existing entry.
                        Namespace realparent = (Namespace)this.ReturnRealNamespace(child.Name, this);
                        // The child receives startline + initLine as its offset, so its own line
                        // numbers are counted from this block's brace line in file terms.
                        child.Fill(body, startline + initLine, realparent);
                    }
                    catch{}
                }

                //Parse CLASS
                else if(Token[0]==".class")
                {
                    //analize class
                    try
                    {
                        Class c = new Class();
                        // Defaults: an ordinary object type with no Extends or Implements until
                        // the header says otherwise.
                        c.Type = ClassTypes.Object;
                        c.Extends = null;
                        c.Implements = null;
                        // linestart keeps the index of the .class line, because the brace search
                        // moves i forward and the header may run over several lines up to the
                        // brace.
                        int linestart = i;
                        int startline=0, endline=0;
                        int open=1;

                        //Searches end or start of the class block
                        try
                        {
                            if(line.IndexOf("{") > -1)
                            {
                                startline = i;
                            }
                            else
                            {
                                while(lines[i].IndexOf("{")<=-1)
                                {
                                    i++;
                                }
                                startline = i;
                            }
                            
                            do
                            {
                                if(lines[i].IndexOf("{")>-1)
                                {
                                    open++;
                                }
                                if(lines[i].IndexOf("}")>-1)
                                {
                                    open--;
                                }
                                // After each counted line i moves on while open is at least 1, so
                                // when the loop stops endline is one past the closing-brace line,
                                // as in the namespace branch.
                                if(open>=1)
                                {
                                    i++;
                                }
                            }while(open >1);

                            endline = i;
                            if(startline!=endline)
                            {
                                i--;
                            }
                        }
                        catch{}

                        string reconstruct="";
                        // All header lines from .class through the line holding '{' are joined
                        // with single spaces, so a header split over several lines is parsed as
                        // one.
                        for(int i2=linestart; i2<=startline; i2++)
                        {
                            reconstruct += lines[i2].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
                        }

                        string reconstruct2 = NoCorchetes(reconstruct);

                        line = reconstruct2.Trim(new char[]{'\n','\r','\t','\b',' '});
                        Token = line.Split(' ');

                        System.Collections.ArrayList tokenlist = new ArrayList(Token);
                        System.Collections.ArrayList removelist = new ArrayList();

                        //this cicle determines ValueType and Enum
                        foreach(string t in tokenlist)
                        {
                            // Access, layout, string-format and other flag keywords, plus .class
                            // itself, are dropped so that only the name and the extends/implements
                            // clauses remain.
                            if(t=="private" ||
                                t=="public" ||
                                t=="nested" ||
                                t=="family" ||
                                t=="assembly" ||
                                t=="famandassem" ||
                                t=="famorassem" ||
                                t=="auto" ||
                                t=="sequential" ||
                                t=="explicit" ||
                                t=="abstract" ||
                                t=="sealed" ||
                                t=="specialname" ||
                                t=="import" ||
                                t=="serializable" ||
                                t=="beforefieldinit" ||
                                t=="ansi" ||
                                t=="unicode" ||
                                t=="autochar" ||
                                t=="rtspecialname" ||
                                t==".class" ||
                                t=="modreq" ||
                                t=="modopt" ||
                                t=="pinned")
                            {
                                removelist.Add(t);
                            }
                            // interface, value and enum are dropped too but also set Type and a
                            // default Extends; an explicit extends clause parsed below overwrites
                            // that Extends.
                            if(t=="interface")
                            {
                                removelist.Add(t);
                                c.Type = ClassTypes.Interface;
                                c.Extends = "";
                            }
                            if(t=="value")
                            {
                                removelist.Add(t);
                                c.Type = ClassTypes.ValueType;
                                c.Extends = "[mscorlib]System.ValueType";
                            }
                            if(t=="enum")
                            {
                                removelist.Add(t);
                                c.Type = ClassTypes.Enum;
                                c.Extends = "[mscorlib]System.Enum";
                            }
                        }
                        // Removal happens after the loop because an ArrayList cannot be changed
                        // while foreach enumerates it; Remove drops the first equal string for
                        // each listed word.
                        foreach(string t in removelist)
                        {
                            tokenlist.Remove(t);
                        }

                        // tostr rebuilds the remaining words with a space after each one, which
                        // the fixed offsets below depend on.
                        string tostr="";
                        foreach(string t in tokenlist)
                        {
                            tostr+=t+" ";
                        }

                        // Example: for "Foo extends Bar implements IBaz ", extends is at 4 and
                        // implements at 16. Name is the 3 characters before the space at 3;
                        // Extends starts at 4+8=12, past "extends ", with length 16-4-9=3, giving
                        // "Bar"; Implements is everything from 16+11=27, past "implements ",
                        // trimmed with Invalid.
                        if(tostr.IndexOf("extends")>-1 && tostr.IndexOf("implements")>-1)
                        {
                            int indexextends, indeximplements;
                            indexextends = tostr.IndexOf("extends");
                            indeximplements = tostr.IndexOf("implements");
                            c.Name = tostr.Substring(0, indexextends-1).Trim(Invalid);
                            c.Extends = tostr.Substring(indexextends+8, indeximplements-indexextends-9).Trim(Invalid);
                            c.Implements = tostr.Substring(indeximplements + 11).Trim(Invalid);
                        }
                        else if(tostr.IndexOf("extends")>-1)
                        {
                            int indexextends;
                            indexextends = tostr.IndexOf("extends");
                            c.Name = tostr.Substring(0, indexextends-1).Trim(Invalid);
                            c.Extends = tostr.Substring(indexextends+8).Trim(Invalid);
                        }
                        else if(tostr.IndexOf("implements")>-1)
                        {
                            int indeximplements;
                            indeximplements = tostr.IndexOf("implements");
                            c.Name = tostr.Substring(0, indeximplements-1).Trim(Invalid);
                            c.Implements = tostr.Substring(indeximplements + 11).Trim(Invalid);
                        }
                        else if(tostr.IndexOf("{")>-1)
                        {
                            // With no extends or implements clause the name ends at the space
                            // before '{'; without a brace the whole remaining text is the name.
                            int aux = tostr.IndexOf("{");
                            c.Name = tostr.Substring(0, aux-1).Trim(Invalid);
                        }
                        else
                        {
                            c.Name = tostr.Trim(Invalid);
                        }

                        // These checks run after the header clauses, so an explicit extends of
                        // System.ValueType, System.Enum, System.Delegate or
                        // System.MulticastDelegate sets Type even without the value or enum
                        // keyword; the text must match exactly, including the [mscorlib] prefix.
                        if(c.Extends == "[mscorlib]System.ValueType")
                        {
                            c.Type = ClassTypes.ValueType;
                        }
                        if(c.Extends == "[mscorlib]System.Enum")
                        {
                            c.Type = ClassTypes.Enum;
                        }
                        if(c.Extends == "[mscorlib]System.Delegate" || c.Extends == "[mscorlib]System.MulticastDelegate")
                        {
                            c.Type = ClassTypes.Delegate;
                        }

                        try
                        {
                            string body = "";
                            if(startline == endline)
                            {
                                body = lines[i];
                            }
                            else
                            {
                                for(int j=startline; j<endline; j++)
                                {
                                    body += lines[j]+"\r\n";
                                }
                            }

                            // The class body is cut between the first '{' and last '}' as for
                            // namespaces and handed to Class.Fill with the file-based offset; an
                            // exception here is swallowed, but the class is still added below with
                            // its header data.
                            int s1 = body.IndexOf("{");
                            int s2 = body.LastIndexOf("}");
                            body = body.Substring(s1+1, s2-s1-1);

                            c.StartLine = startline + initLine;
                            c.EndLine = endline + initLine;

                            c.Fill(body, startline+initLine);
                        }
                        catch{}

                        string disec = c.Name;
                        // Generic parameters are split off only for names containing both '<' and
                        // '>', leaving out quoted names containing '< or >' and the
                        // <PrivateImplementationDetails> name, which keep their brackets. The
                        // specifier runs from the first '<' to the first '>': for "List<T>" it is
                        // "<T>", passed to GenericSpec.ReturnFromSpec, and the name becomes
                        // "List".
                        if(disec.IndexOf("<")!=-1 &&
                            disec.IndexOf(">")!=-1 &&
                            disec.IndexOf("'<")==-1 &&
                            disec.IndexOf(">'")==-1 &&
                            disec.IndexOf("<PrivateImplementationDetails>")==-1)
                        {
                            int indexStart = 0;
                            int indexEnd = 0;

                            indexStart = disec.IndexOf("<");
                            indexEnd = disec.IndexOf(">");
                            string genericspecifier = disec.Substring(indexStart, indexEnd-indexStart+1);
                            c.Generics = GenericSpec.ReturnFromSpec(genericspecifier);
                            c.Name = c.Name.Replace(genericspecifier, "").Trim();
                        }

                        // The last class already in the merged namespace with the same name is
                        // replaced by the new one. Names are compared after generic parameters are
                        // stripped from both.
                        Class replacement2=null;
                        foreach(Class cl in replacement.Classes)
                        {
                            if(cl.Name == c.Name)
                            {
                                replacement2 = cl;
                            }
                        }

                        if(replacement2!=null)
                        {
                            replacement.Classes.Remove(replacement2);
                        }

                        replacement.Classes.Add(c);
                    }
                    catch{}
                }

                //Closures
                else if(Token[0] == ".closure" && IntelliSense.ILXSupport)
                {
                    // funcline collects the closure body, not its header; ispimpl marks that the
                    // modifier scan is inside a parenthesised modifier argument list.
                    string funcline = "";
                    bool ispimpl = false;
                    Closure closure2 = new Closure();
                    int startline=0, endline=0;
                    int linestart = i;
                    int open = 1;

                    try
                    {
                        // The brace search and body extraction follow the class branch, but here
                        // both share one try, so a failure leaves funcline empty or partial while
                        // the header is still parsed below.
                        if(line.IndexOf("{")>-1)
                        {
                            startline = i;
                        }
                        else
                        {
                            while(lines[i].IndexOf("{")<=-1)
                            {
                                i++;
                            }
                            startline = i;	
                        }
                    
                        do
                        {
                            if(lines[i].IndexOf("{")>-1)
                            {
                                open++;
                            }
                            if(lines[i].IndexOf("}")>-1)
                            {
                                open--;
                            }
                            if(open>=1)
                            {
                                i++;
                            }
                        }while(open > 1);

                        endline = i;
                        if(startline!=endline)
                        {
                            i--;
                        }
                    
                        if(startline == endline)
                        {
                            funcline = lines[i];
                        }
                        else
                        {
                            for(int j=startline; j<endline; j++)
                            {
                                funcline += lines[j]+"\r\n";
                            }
                        }

                        int s1 = funcline.IndexOf("{");
                        int s2 = funcline.LastIndexOf("}");
                        funcline = funcline.Substring(s1+1, s2-s1-1);

                    }
                    catch{}

                    string reconstruct="";
                    for(int i2=linestart; i2<=startline; i2++)
                    {
                        reconstruct += lines[i2].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
                    }

                    string reconstruct2 = NoCorchetes(reconstruct);

                    line = reconstruct2.Trim(new char[]{'\n','\r','\t','\b',' '});
                    // The closure header is rebuilt from its lines and passed through NoCorchetes
                    // as for classes, then split again into words.
                    Token = line.Split(' ');
                    System.Collections.ArrayList tokenlist = new ArrayList(Token);
                    System.Collections.ArrayList removelist = new ArrayList();

                    //this cicle removes the modifiers
                    for(int tk=0; tk<tokenlist.Count; tk++)
                    {
                        // Words are trimmed with Invalid before comparison. A word containing
                        // pinvokeimpl, marshal, modopt or modreq starts a run that drops every
                        // following word up to and including the one containing ')', so an
                        // argument list like pinvokeimpl(a b) disappears whole.
                        string t = ((string)tokenlist[tk]).Trim(Invalid);
                        if(ispimpl)
                        {
                            removelist.Add(t);
                            if(t.IndexOf(")")>-1)
                            {
                                ispimpl=false;
                            }
                        }
                        else
                        {
                            if(t.IndexOf("pinvokeimpl")>-1 ||
                                t.IndexOf("marshal")>-1 ||
                                t.IndexOf("modopt")>-1 ||
                                t.IndexOf("modreq")>-1 
                                )
                            {
                                removelist.Add(t);
                                ispimpl=true;
                                if(t.IndexOf(")")>-1)
                                {
                                    ispimpl=false;
                                }
                            }
                            // Access, calling-convention and implementation keywords, plus
                            // .method, are removed so that the name and its parenthesised
                            // environment are what remains, possibly after other words.
                            if(t=="privatescope" ||
                                t=="private" ||
                                t=="famandassem" ||
                                t=="family" ||
                                t=="assembly" ||
                                t=="famorassem" ||
                                t=="public" ||
                                t=="static" ||
                                t=="final" ||
                                t=="virtual" ||
                                t=="hidebysig" ||
                                t=="newslot" ||
                                t=="abstract" ||
                                t=="specialname" ||
                                t=="reqsecobj" ||
                                t=="cil" ||
                                t=="native" ||
                                t=="optil" ||
                                t=="runtime" ||
                                t=="managed" ||
                                t=="unmanaged" ||
                                t=="forwardref" ||
                                t=="preservesig" ||
                                t=="internalcall" ||
                                t=="synchronized" ||
                                t=="noinlining" ||
                                t=="instance" ||
                                t=="cdecl" ||
                                t=="fastcall" ||
                                t=="stdcall" ||
                                t=="thiscall" ||
                                t=="vararg" ||
                                t==".method" ||
                                t=="pinned" ||
                                t=="explicit" ||
                                t=="rtspecialname")
                            {
                                removelist.Add(t);
                            }
                        }
                    }

                    foreach(string t in removelist)
                    {
                        tokenlist.Remove(t);
                    }


                    // As for classes, tostr ends with a space after each word, so the character
                    // scans below never start at the very end of the text.
                    string tostr="";
                    foreach(string t in tokenlist)
                    {
                        tostr+=t+" ";
                    }

                    // Any exception in the name, generic or environment parsing, or in
                    // Closure.Fill, is swallowed, and the closure is still added to the merge
                    // target with whatever was set.
                    try
                    {
                        // A generic specifier is taken only when the text before the last '(' ends
                        // in '>'; it runs from the last '<' to the last '>' there and is removed
                        // from tostr before the name is read. Example: "Map<T> (a) " gives "<T>"
                        // and leaves "Map (a) ".
                        if(tostr.IndexOf("<")!=-1 && tostr.IndexOf(">")!=-1)
                        {
                            string tp = tostr.Substring(0, tostr.LastIndexOf("(")).Trim();
                            if(tp[tp.Length-1]=='>')
                            {
                                int firstindex = tp.LastIndexOf("<");
                                int lastindex = tp.LastIndexOf(">");
                                string genericspecifier = tp.Substring(firstindex, lastindex-firstindex+1);
                                tostr = tostr.Replace(genericspecifier, "");
                                closure2.Generics = GenericSpec.ReturnFromSpec(genericspecifier);
                            }
                        }
                        int tindex = tostr.LastIndexOf("(");
                        int tstart = 0;
                        int tmin = 0;
                        int tminid = tindex;
                        // The name is the word just before the last '('. This loop counts the
                        // spaces between that word and '('; if there are any, one more is added so
                        // the backward scan starts inside the word rather than on a space. In "Foo
                        // (a) ", tindex is 4, tmin becomes 2 and the scan starts at 2.
                        while(true)
                        {
                            if(tostr[tminid-1]==' ')
                            {
                                tmin++;
                            }
                            else
                            {
                                break;
                            }
                            tminid--;
                        }
                        if(tmin>0)
                        {
                            tmin++;
                        }
                        // The scan looks for the space before the name. In "void Foo(a) ", tindex
                        // is 8, tmin is 0, the space at 4 becomes tstart, and Name is the text
                        // from 4 to 8 trimmed with Invalid; if no space is found, tstart stays 0.
                        for(int i2=tindex-tmin; i2>0; i2--)
                        {
                            if(tostr[i2]==' ')
                            {
                                tstart = i2;
                                break;
                            }
                        }
                        closure2.Name = tostr.Substring(tstart, tindex-tstart).Trim(Invalid) ;

                        tindex = tostr.LastIndexOf("(");
                        int tindex2 = tostr.LastIndexOf(")");
                        // Environment is the text between the last '(' and the last ')', for
                        // example "int32 x" from "Foo(int32 x) ".
                        closure2.Environment = tostr.Substring(tindex+1, tindex2-tindex-1).Trim(Invalid);

                        closure2.StartLine = startline + initLine;
                        closure2.EndLine = endline + initLine;

                        // Like classes, closures and class unions are filled with startline+initLine,
                        // so their members are numbered in file coordinates.
                        closure2.Fill(funcline, startline+initLine);

                    }
                    catch{}
                    // Closures, like classes, go to the merge target.
                    replacement.Closures.Add(closure2);
                }

                //classunions
                else if(Token[0] == ".classunion" && IntelliSense.ILXSupport)
                {
                    //analize classunion
                    try
                    {
                        Classunion cu = new Classunion();
                        // The keyword is removed from both the raw line and the trimmed copy, so
                        // the header rebuilt from lines below no longer contains .classunion and
                        // it cannot end up in the name.
                        lines[i] = lines[i].Replace(".classunion", "");
                        line = line.Replace(".classunion", "").Trim();
                        int linestart = i;
                        int startline=0, endline=0;
                        int open=1;

                        //Searches end or start of the classunion block
                        try
                        {
                            // Block search, header rebuilding and body extraction match the class
                            // branch, with startline and endline defined the same way.
                            if(line.IndexOf("{") > -1)
                            {
                                startline = i;
                            }
                            else
                            {
                                while(lines[i].IndexOf("{")<=-1)
                                {
                                    i++;
                                }
                                startline = i;
                            }
                            
                            do
                            {
                                if(lines[i].IndexOf("{")>-1)
                                {
                                    open++;
                                }
                                if(lines[i].IndexOf("}")>-1)
                                {
                                    open--;
                                }
                                if(open>=1)
                                {
                                    i++;
                                }
                            }while(open >1);

                            endline = i;
                            if(startline!=endline)
                            {
                                i--;
                            }
                        }
                        catch{}

                        string reconstruct="";
                        for(int i2=linestart; i2<=startline; i2++)
                        {
                            reconstruct += lines[i2].Trim(new char[]{'\n','\r','\t','\b',' '})+" ";
                        }

                        string reconstruct2 = NoCorchetes(reconstruct);

                        line = reconstruct2.Trim(new char[]{'\n','\r','\t','\b',' '});
                        Token = line.Split(' ');

                        System.Collections.ArrayList tokenlist = new ArrayList(Token);
                        System.Collections.ArrayList removelist = new ArrayList();

                        //this cicle removes the modifiers
                        foreach(string t in tokenlist)
                        {
                            // Only modifiers are removed here; unlike the class branch, no word
                            // sets a type or an Extends value.
                            if(t=="private" ||
                                t=="public" ||
                                t=="nested" ||
                                t=="family" ||
                                t=="assembly" ||
                                t=="famandassem" ||
                                t=="famorassem" ||
                                t=="auto" ||
                                t=="sequential" ||
                                t=="explicit" ||
                                t=="abstract" ||
                                t=="sealed" ||
                                t=="specialname" ||
                                t=="import" ||
                                t=="serializable" ||
                                t=="beforefieldinit" ||
                                t=="ansi" ||
                                t=="unicode" ||
                                t=="autochar" ||
                                t=="rtspecialname" ||
                                t==".class" ||
                                t=="modreq" ||
                                t=="modopt" ||
                                t=="pinned")
                            {
                                removelist.Add(t);
                            }
                        }
                        foreach(string t in removelist)
                        {
                            tokenlist.Remove(t);
                        }

                        string tostr="";
                        foreach(string t in tokenlist)
                        {
                            tostr+=t+" ";
                        }

                        // The class-union name is everything left before '{', or the whole
                        // remaining text when no brace is present.
                        if(tostr.IndexOf("{")>-1)
                        {
                            int aux = tostr.IndexOf("{");
                            cu.Name = tostr.Substring(0, aux-1).Trim(Invalid);
                        }
                        else
                        {
                            cu.Name = tostr.Trim(Invalid);
                        }

                        try
                        {
                            string body = "";
                            if(startline == endline)
                            {
                                body = lines[i];
                            }
                            else
                            {
                                for(int j=startline; j<endline; j++)
                                {
                                    body += lines[j]+"\r\n";
                                }
                            }

                            int s1 = body.IndexOf("{");
                            int s2 = body.LastIndexOf("}");
                            body = body.Substring(s1+1, s2-s1-1);

                            cu.StartLine = startline + initLine;
                            cu.EndLine = endline + initLine;

                            // As with classes, the body between the outer braces goes to
                            // Classunion.Fill with a file-based offset, and a failure there still
                            // keeps the union.
                            cu.Fill(body, startline+initLine);
                        }
                        catch{}

                        string disec = cu.Name;
                        // Generic parameters are split off whenever both '<' and '>' appear,
                        // without the quoted-name exceptions used for classes; the specifier is
                        // the first '<' through the first '>'.
                        if(disec.IndexOf("<")!=-1 &&
                            disec.IndexOf(">")!=-1)
                        {
                            int indexStart = 0;
                            int indexEnd = 0;

                            indexStart = disec.IndexOf("<");
                            indexEnd = disec.IndexOf(">");
                            string genericspecifier = disec.Substring(indexStart, indexEnd-indexStart+1);
                            cu.Generics = GenericSpec.ReturnFromSpec(genericspecifier);
                            // No earlier class union with the same name is removed, unlike
                            // classes, so a repeated name leaves several entries.
                            cu.Name = cu.Name.Replace(genericspecifier, "").Trim();
                        }

                        // Class unions, like classes, go to the merge target.
                        replacement.Classunions.Add(cu);
                    }
                    catch{}
                }
            }
            //END OF Begin Analysis
            if(!isreplacement)
            {
                // A new namespace is registered in its parent only after its whole body is parsed;
                // a merged one is not added, since its contents already went into the existing
                // entry.
                parent.Namespaces.Add(this);
            }
        }
    }
}

/*
 * Parses a sample IL file into a Global token tree and flattens it into one line per declaration,
 * checking kinds, names, line ranges and details. Outline uses reflection to read the optional
 * Generics field and each child list a token type may have, so one method covers every token type.
 * Parse sets the static IntelliSense.ILXSupport flag around the parse, and the test compares the
 * outline with ILX support on and off.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ILIDE;
using Parser;
using Xunit;

public class ParserTests
{
	/// <summary>One line a declaration: kind, name, line range and what the outline keeps of it,
	/// nested declarations indented under theirs.</summary>
	static void Outline(string indent, object token, List<string> lines)
	{
		// Each kind adds its own details after the line range; for example, a Data token prints as
		// " int32 7".
		Token t = (Token)token;
		string details = "";
		if (t is AssemblyExtern e) details = " as " + e.Alias;
		if (t is Data d) details = " " + d.Type + " " + d.Value;
		if (t is Field f) details = " " + f.Type + " " + f.FieldType + " " + f.LabelOrValue;
		if (t is Method m) details = " " + m.ReturnType + " (" + m.ParamSignature + ")";
		if (t is Class c) details = " " + c.Type + " extends " + c.Extends + " implements " + c.Implements;
		if (t is Event v) details = " " + v.Delegate;
		if (t is Property p) details = " " + p.Type;
		if (t is Closure k) details = " (" + k.Environment + ")";
		// Only token types that declare a Generics field have one; the others give null and add
		// nothing.
		ArrayList generics = (ArrayList)t.GetType().GetField("Generics")?.GetValue(t);
		if (generics != null)
			foreach (GenericSpec g in generics)
				details += " <" + g.Name + " " + g.Constraint + ">";
		lines.Add(indent + t.GetType().Name + " " + t.Name + " " + t.StartLine + "-" + t.EndLine + details);
		// Children are printed by list, in this order, not in source order, which is why Shape's
		// class Part (40-42) comes before its field size (27-27).
		foreach (string list in new[] { "Namespaces", "Classes", "Fields", "Events", "Properties", "Methods", "Closures", "Classunions", "Alternatives" })
		{
			ArrayList children = (ArrayList)t.GetType().GetField(list)?.GetValue(t);
			// A Global token's lists are never walked here; Parse reads them itself.
			if (children != null && !(t is Global))
				foreach (object child in children)
					Outline(indent + "  ", child, lines);
		}
	}

	static List<string> Parse(bool ilx)
	{
		// The flag is static and shared, so the finally block puts it back to false for the other
		// tests.
		IntelliSense.ILXSupport = ilx;
		try
		{
			Global global = new Global();
			global.Fill(System.IO.File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "Outline.il")), 0);
			List<string> lines = new List<string>();
			// Top-level declarations come out grouped by these lists in this order, so each extern
			// assembly precedes every method.
			foreach (ArrayList list in new[] { global.AssembliesExtern, global.Assemblies, global.Modules, global.Resources,
				global.Files, global.Datas, global.Fields, global.Methods, global.Namespaces, global.Closures, global.Classunions })
				foreach (object token in list)
					Outline("", token, lines);
			return lines;
		}
		finally
		{
			IntelliSense.ILXSupport = false;
		}
	}

	[Fact]
	public void FillOutlinesEveryKindOfDeclarationWithItsLines()
	{
		// Generic parameters print as a name and a constraint; for example, Pick's "<!0 T>".
		Assert.Equal(new[]
		{
			"AssemblyExtern mscorlib 1-3 as ",
			"AssemblyExtern System.Xml 5-6 as xml",
			"Assembly Sample 8-9",
			"Module Sample.exe 10-10",
			"Resource Pictures 12-13",
			"File Helper.dll 14-14",
			"Data Batch 15-15 int32 7",
			"Field Counter 16-16 int32 DataLabel Batch",
			"Field Limit 17-17 int32 Value int32(10)",
			"Field Last 75-75 int32 Normal ",
			"Method Add 19-23 int32 (int32 a, int32 b)",
			"Namespace Outer 0-0",
			"  Namespace Inner 24-53",
			"    Namespace Deep 47-52",
			"      Class IThing 49-51 Interface extends  implements ",
			"    Class Shape 26-43 Object extends [mscorlib]System.Object implements [mscorlib]System.IDisposable",
			"      Class Part 40-42 Object extends [mscorlib]System.Object implements ",
			"      Field size 27-27 int32 Normal ",
			"      Event Changed 29-30 [mscorlib]System.EventHandler",
			"      Property Size 32-33 int32",
			"      Method Pick 35-39 !!T (!!T item) <!0 T>",
			"    Class List 44-46 Object extends [mscorlib]System.Object implements  <!0 T>",
			"    Class Pair 64-67 Object extends [mscorlib]System.Object implements  <T class [mscorlib]System.IComparable, class [mscorlib]System.IDisposable> <!1 U>",
			"      Field total 65-65 int32 DataLabel Batch",
			"    Class One 67-68 Object extends [mscorlib]System.Object implements ",
			"      Field only 67-67 int32 Normal ",
			"    Closure Later 69-71 (int32 y)",
			"    Classunion Either 72-74",
			"Closure Adder 54-56 (int32 x)",
			"Classunion Choice 57-61",
			"  Alternative None 58-58",
			"  Alternative Some 59-59",
		}, Parse(true));
		// StartsWith sees only unindented lines, so this checks that no top-level closure or class
		// union is parsed without ILX support.
		Assert.DoesNotContain(Parse(false), line => line.StartsWith("Closure") || line.StartsWith("Classunion"));
	}
}

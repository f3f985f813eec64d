/*
 * Builds the completion lists for an IL source editor that uses the ICSharpCode text editor.
 * GenerateCompletionData reads the caret line up to the caret, splits off an optional [alias]
 * assembly prefix and the last word, and then picks a list by the character just typed: space,
 * ']', '.', '/' or ':'. Lists come from three places: fixed tables of permission actions, locales
 * and opcode suffixes; the Parser.Global model held in IntelliSense.parser; or reflection over an
 * assembly loaded by path from IntelliSense.refs or by partial name. GetNamespace and GetClass
 * walk that model by dotted path, and MethodInform and GetNameForType turn reflected members into
 * IL-style text. Most failures are swallowed, and a final step drops one trailing empty slot or
 * returns an empty array.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;
using System.Reflection;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using ILIDE;
using ILIDEAddins;

/// <summary>
/// Implements the editor's ICompletionDataProvider for IL source. Apart from the image list it
/// keeps no state of its own. Most lists also depend on the static IntelliSense fields parser, refs
/// and ILXSupport, so the same keystroke can give different results as those fields change.
/// </summary>
public class ILIDEDataProvider : ICompletionDataProvider
{
	/// <summary>
	/// Holds the image list passed to the constructor. It is handed back unchanged through the
	/// ImageList property and is not modified here.
	/// </summary>
	ImageList _ig;
	/// <summary>
	/// Only stores the list. A null argument is kept as is, because nothing here checks it.
	/// </summary>
	public ILIDEDataProvider(ImageList ig)
	{
		_ig = ig;
	}
	/// <summary>
	/// Returns the completion entries for charTyped; fileName is not read. The text before the
	/// caret is parsed once into assemblyName, lastWord, inAssembly and fromReference, and then one
	/// of five charTyped branches replaces ret. For any other character ret stays the empty array.
	/// All branch work runs inside one try whose empty catch keeps whatever ret held when the
	/// exception hit, and the second try at the end trims or replaces that array.
	/// </summary>
	public ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
	{
		//ARRAY
		ILIDEData[] ret = new ILIDEData[0];

		//TRY
		try
		{

			//GET TEXT
			LineSegment line_segment = textArea.Document.GetLineSegment(textArea.Caret.Line);
			IDocument document = textArea.Document;
			// The caret offset minus the line's start offset is the number of characters before
			// the caret, so word runs from the line start to the caret. The character being typed
			// is not in it yet, which the ']' and ':' branches depend on.
			string word = document.GetText(line_segment.Offset, textArea.Caret.Offset - line_segment.Offset);

			//GO THROUGH TEXT
			int bracket = word.LastIndexOf("[");
			bool noBracket = false;
			// With no '[' the substring calls below still run on the whole line. Clamping
			// aliasLength to 0 keeps Substring(1, aliasLength) and Substring(aliasLength + 2) from
			// using negative values. The results are then replaced by the space handling.
			if (bracket == -1)
			{
				noBracket = true;
				bracket = 0;
			}
			string fromBracket = word.Substring(bracket);
			// fromBracket starts at the last '[', so its first ']' ends the alias. For "call void
			// [mscorlib]System.Console", bracket is 10, fromBracket is "[mscorlib]System.Console",
			// IndexOf("]") is 9 and aliasLength is 8.
			int aliasLength = fromBracket.IndexOf("]") - 1;
			if (aliasLength < 0)
			{
				aliasLength = 0;
			}
			// Continuing the example, assemblyName is "mscorlib", the eight characters after '[',
			// and lastWord is "System.Console", the text after ']'. While ']' is still being
			// typed, fromBracket has no ']' and aliasLength is clamped to 0, so neither value is
			// meaningful; the ']' branch rebuilds assemblyName on its own.
			string assemblyName = fromBracket.Substring(1, aliasLength);
			// When there is no '[' and word has fewer than two characters, for example when the
			// caret is at the very start of a line, one of these Substring calls throws. The outer
			// catch then leaves ret empty.
			string lastWord = fromBracket.Substring(aliasLength + 2);
			bool inAssembly;
			// inAssembly is true only when the last '[' comes after the last space, which means
			// the caret is still inside an [alias]Name token. In the example, space is 9 and
			// bracket is 10, so inAssembly stays true. For "call void [lib]Util::Run extra" the
			// last space comes after the bracket, so inAssembly is false and lastWord is "extra".
			int space = word.LastIndexOf(" ");
			if (bracket < space)
			{
				inAssembly = false;
				lastWord = word.Substring(space + 1);
			}
			else
			{
				inAssembly = true;
			}
			// With neither a space nor a '[', the whole text is the word. For "ldc", bracket
			// becomes 0 and space is -1, so the test above left inAssembly true; this resets it
			// and sets lastWord to "ldc". Leading tab characters stay in lastWord, which is why
			// the branches trim tabs.
			if (space == -1 & noBracket)
			{
				inAssembly = false;
				lastWord = word;
			}
			// fromReference starts false. It is set here below and again in the ']' branch, in
			// each case only when a Reference alias matches.
			bool fromReference = false;
            // An alias that matches an entry in IntelliSense.parser.AssembliesExtern is first
            // replaced by that entry's Name, and the first match wins. A null parser skips this
            // step.
            if (IntelliSense.parser != null)
            {
                if (inAssembly)
                {
                    foreach (Parser.AssemblyExtern pe in IntelliSense.parser.AssembliesExtern)
                    {
                        if (pe.Alias == assemblyName)
                        {
                            assemblyName = pe.Name;
                            break;
                        }
                    }
                }
            }
			if (inAssembly){
				foreach (Reference r in IntelliSense.refs){
					if (r.Alias == assemblyName){
						// A matched reference supplies a file path, so fromReference selects
						// Assembly.LoadFrom. Otherwise assemblyName is treated as an assembly name
						// for LoadWithPartialName.
						assemblyName = r.RealPath;
						fromReference = true;
						break;
					}
				}
			}

			//CONTINUE
			if (charTyped == ' ')
			{
				// This list appears when a space follows the word "at" on a line that contains
				// ".field". IntelliSense.parser is read here without a null check; when it is null
				// the access throws and the outer catch leaves ret empty.
				if (lastWord.Trim(new char[] { ' ', '\t' }) == "at" && word.IndexOf(".field") != -1)
				{
					// The first pass counts the Datas entries whose Name is set, so the array can
					// be sized before the second pass fills it.
					int len = IntelliSense.parser.Datas.Count;
					int named = 0;
					for (int i = 0; i < len; i++)
					{
						Parser.Data el = (Parser.Data)IntelliSense.parser.Datas[i];
						if (el.Name != null)
						{
							named++;
						}
					}
					// The array is sized to the named entries only. skipped counts the unnamed
					// entries, so j - skipped packs the named ones densely. For example, with Datas [A,
					// null, B], B lands in slot 1.
					ret = new ILIDEData[named];
					int skipped = 0;
					for (int j = 0; j < len; j++)
					{
						Parser.Data dt = (Parser.Data)IntelliSense.parser.Datas[j];
						// Each entry shows the name, the type, then an optional value and count.
						// For Name "D1", Type "int32", Value "5" and Count "3", the first argument
						// is "D1 = int32 (5) [3]" and the third is "D1". Unnamed entries never
						// reach this text.
						string display = "";
						if (dt.Name != null)
						{
							display = dt.Name + " = ";
						}
						else
						{
							skipped++;
							continue;
						}
						display += dt.Type;
						if (dt.Value != null)
						{
							display += " (" + dt.Value + ")";
						}
						if (dt.Count != null)
						{
							display += " [" + dt.Count + "]";
						}
						ret[j - skipped] = new ILIDEData(display, 12, dt.Name);
					}
				}
				//PERMISSION
                if (lastWord.Trim(new char[] { '\t', ' ' }) == ".permission" || lastWord.Trim(new char[] { '\t', ' ' }) == ".permissionset")
                {
                    // Both .permission and .permissionset get the same fixed 14 actions, with the
                    // first and third arguments equal. Adding an action means raising the array
                    // size as well.
                    ret = new ILIDEData[14];
                    ret[0] = new ILIDEData("assert", 10, "assert");
                    ret[1] = new ILIDEData("demand", 10, "demand");
                    ret[2] = new ILIDEData("deny", 10, "deny");
                    ret[3] = new ILIDEData("inheritcheck", 10, "inheritcheck");
                    ret[4] = new ILIDEData("permitonly", 10, "permitonly");
                    ret[5] = new ILIDEData("request", 10, "request");
                    ret[6] = new ILIDEData("linkcheck", 10, "linkcheck");
                    ret[7] = new ILIDEData("reqopt", 10, "reqopt");
                    ret[8] = new ILIDEData("reqrefuse", 10, "reqrefuse");
                    ret[9] = new ILIDEData("prejitdeny", 10, "prejitdeny");
                    ret[10] = new ILIDEData("prejitgrant", 10, "prejitgrant");
                    ret[11] = new ILIDEData("noncasdemand", 10, "noncasdemand");
                    ret[12] = new ILIDEData("noncaslinkdemand", 10, "noncaslinkdemand");
                    ret[13] = new ILIDEData("noncasinheritance", 10, "noncasinheritance");
                }
                //LOCALES
                if (lastWord.Trim(new char[] { '\t', ' ' }) == ".locale")
                {
                    // Each locale pairs a readable name with a quoted culture string as the third
                    // argument, for example "English - United States" with "en-US" in double
                    // quotes. There are 202 entries, indices 0 to 201, and the array size has to
                    // change with the list.
                    ret = new ILIDEData[202];
                    ret[0] = new ILIDEData("Neutral", 11, "\"\"");
                    ret[1] = new ILIDEData("Afrikaans", 11, "\"af\"");
                    ret[2] = new ILIDEData("Afrikaans - South Africa", 11, "\"af-ZA\"");
                    ret[3] = new ILIDEData("Albanian", 11, "\"sq\"");
                    ret[4] = new ILIDEData("Albanian - Albania", 11, "\"sq-AL\"");
                    ret[5] = new ILIDEData("Arabic", 11, "\"ar\"");
                    ret[6] = new ILIDEData("Arabic - Algeria", 11, "\"ar-DZ\"");
                    ret[7] = new ILIDEData("Arabic - Bahrain", 11, "\"ar-BH\"");
                    ret[8] = new ILIDEData("Arabic - Egypt", 11, "\"ar-EG\"");
                    ret[9] = new ILIDEData("Arabic - Iraq", 11, "\"ar-IQ\"");
                    ret[10] = new ILIDEData("Arabic - Jordan", 11, "\"ar-JO\"");
                    ret[11] = new ILIDEData("Arabic - Kuwait", 11, "\"ar-KW\"");
                    ret[12] = new ILIDEData("Arabic - Lebanon", 11, "\"ar-LB\"");
                    ret[13] = new ILIDEData("Arabic - Libya", 11, "\"ar-LY\"");
                    ret[14] = new ILIDEData("Arabic - Morocco", 11, "\"ar-MA\"");
                    ret[15] = new ILIDEData("Arabic - Oman", 11, "\"ar-OM\"");
                    ret[16] = new ILIDEData("Arabic - Qatar", 11, "\"ar-QA\"");
                    ret[17] = new ILIDEData("Arabic - Saudi Arabia", 11, "\"ar-SA\"");
                    ret[18] = new ILIDEData("Arabic - Syria", 11, "\"ar-SY\"");
                    ret[19] = new ILIDEData("Arabic - Tunisia", 11, "\"ar-TN\"");
                    ret[20] = new ILIDEData("Arabic - United Arab Emirates", 11, "\"ar-AE\"");
                    ret[21] = new ILIDEData("Arabic - Yemen", 11, "\"ar-YE\"");
                    ret[22] = new ILIDEData("Armenian", 11, "\"hy\"");
                    ret[23] = new ILIDEData("Armenian - Armenia", 11, "\"hy-AM\"");
                    ret[24] = new ILIDEData("Azeri", 11, "\"az\"");
                    ret[25] = new ILIDEData("Azeri (Cyrillic) - Azerbaijan", 11, "\"az-AZ-Cyrl\"");
                    ret[26] = new ILIDEData("Azeri (Latin) - Azerbaijan", 11, "\"az-AZ-Latn\"");
                    ret[27] = new ILIDEData("Basque", 11, "\"eu\"");
                    ret[28] = new ILIDEData("Basque - Basque", 11, "\"eu-ES\"");
                    ret[29] = new ILIDEData("Belarusian", 11, "\"be\"");
                    ret[30] = new ILIDEData("Belarusian - Belarus", 11, "\"be-BY\"");
                    ret[31] = new ILIDEData("Bulgarian", 11, "\"bg\"");
                    ret[32] = new ILIDEData("Bulgarian - Bulgaria", 11, "\"bg-BG\"");
                    ret[33] = new ILIDEData("Catalan", 11, "\"ca\"");
                    ret[34] = new ILIDEData("Catalan - Catalan", 11, "\"ca-ES\"");
                    ret[35] = new ILIDEData("Chinese - Hong Kong SAR", 11, "\"zh-HK\"");
                    ret[36] = new ILIDEData("Chinese - Macau SAR", 11, "\"zh-MO\"");
                    ret[37] = new ILIDEData("Chinese - China", 11, "\"zh-CN\"");
                    ret[38] = new ILIDEData("Chinese (Simplified)", 11, "\"zh-CHS\"");
                    ret[39] = new ILIDEData("Chinese - Singapore", 11, "\"zh-SG\"");
                    ret[40] = new ILIDEData("Chinese - Taiwan", 11, "\"zh-TW\"");
                    ret[41] = new ILIDEData("Chinese (Traditional)", 11, "\"zh-CHT\"");
                    ret[42] = new ILIDEData("Croatian", 11, "\"hr\"");
                    ret[43] = new ILIDEData("Croatian - Croatia", 11, "\"hr-HR\"");
                    ret[44] = new ILIDEData("Czech", 11, "\"cs\"");
                    ret[45] = new ILIDEData("Czech - Czech Republic", 11, "\"cs-CZ\"");
                    ret[46] = new ILIDEData("Danish", 11, "\"da\"");
                    ret[47] = new ILIDEData("Danish - Denmark", 11, "\"da-DK\"");
                    ret[48] = new ILIDEData("Dhivehi", 11, "\"div\"");
                    ret[49] = new ILIDEData("Dhivehi - Maldives", 11, "\"div-MV\"");
                    ret[50] = new ILIDEData("Dutch", 11, "\"nl\"");
                    ret[51] = new ILIDEData("Dutch - Belgium", 11, "\"nl-BE\"");
                    ret[52] = new ILIDEData("Dutch - The Netherlands", 11, "\"nl-NL\"");
                    ret[53] = new ILIDEData("English", 11, "\"en\"");
                    ret[54] = new ILIDEData("English - Australia", 11, "\"en-AU\"");
                    ret[55] = new ILIDEData("English - Belize", 11, "\"en-BZ\"");
                    ret[56] = new ILIDEData("English - Canada", 11, "\"en-CA\"");
                    ret[57] = new ILIDEData("English - Caribbean", 11, "\"en-CB\"");
                    ret[58] = new ILIDEData("English - Ireland", 11, "\"en-IE\"");
                    ret[59] = new ILIDEData("English - Jamaica", 11, "\"en-JM\"");
                    ret[60] = new ILIDEData("English - New Zealand", 11, "\"en-NZ\"");
                    ret[61] = new ILIDEData("English - Philippines", 11, "\"en-PH\"");
                    ret[62] = new ILIDEData("English - South Africa", 11, "\"en-ZA\"");
                    ret[63] = new ILIDEData("English - Trinidad and Tobago", 11, "\"en-TT\"");
                    ret[64] = new ILIDEData("English - United Kingdom", 11, "\"en-GB\"");
                    ret[65] = new ILIDEData("English - United States", 11, "\"en-US\"");
                    ret[66] = new ILIDEData("English - Zimbabwe", 11, "\"en-ZW\"");
                    ret[67] = new ILIDEData("Estonian", 11, "\"et\"");
                    ret[68] = new ILIDEData("Estonian - Estonia", 11, "\"et-EE\"");
                    ret[69] = new ILIDEData("Faroese", 11, "\"fo\"");
                    ret[70] = new ILIDEData("Faroese - Faroe Islands", 11, "\"fo-FO\"");
                    ret[71] = new ILIDEData("Farsi", 11, "\"fa\"");
                    ret[72] = new ILIDEData("Farsi - Iran", 11, "\"fa-IR\"");
                    ret[73] = new ILIDEData("Finnish", 11, "\"fi\"");
                    ret[74] = new ILIDEData("Finnish - Finland", 11, "\"fi-FI\"");
                    ret[75] = new ILIDEData("French", 11, "\"fr\"");
                    ret[76] = new ILIDEData("French - Belgium", 11, "\"fr-BE\"");
                    ret[77] = new ILIDEData("French - Canada", 11, "\"fr-CA\"");
                    ret[78] = new ILIDEData("French - France", 11, "\"fr-FR\"");
                    ret[79] = new ILIDEData("French - Luxembourg", 11, "\"fr-LU\"");
                    ret[80] = new ILIDEData("French - Monaco", 11, "\"fr-MC\"");
                    ret[81] = new ILIDEData("French - Switzerland", 11, "\"fr-CH\"");
                    ret[82] = new ILIDEData("Galician", 11, "\"gl\"");
                    ret[83] = new ILIDEData("Galician - Galician", 11, "\"gl-ES\"");
                    ret[84] = new ILIDEData("Georgian", 11, "\"ka\"");
                    ret[85] = new ILIDEData("Georgian - Georgia", 11, "\"ka-GE\"");
                    ret[86] = new ILIDEData("German", 11, "\"de\"");
                    ret[87] = new ILIDEData("German - Austria", 11, "\"de-AT\"");
                    ret[88] = new ILIDEData("German - Germany", 11, "\"de-DE\"");
                    ret[89] = new ILIDEData("German - Liechtenstein", 11, "\"de-LI\"");
                    ret[90] = new ILIDEData("German - Luxembourg", 11, "\"de-LU\"");
                    ret[91] = new ILIDEData("German - Switzerland", 11, "\"de-CH\"");
                    ret[92] = new ILIDEData("Greek", 11, "\"el\"");
                    ret[93] = new ILIDEData("Greek - Greece", 11, "\"el-GR\"");
                    ret[94] = new ILIDEData("Gujarati", 11, "\"gu\"");
                    ret[95] = new ILIDEData("Gujarati - India", 11, "\"gu-IN\"");
                    ret[96] = new ILIDEData("Hebrew", 11, "\"he\"");
                    ret[97] = new ILIDEData("Hebrew - Israel", 11, "\"he-IL\"");
                    ret[98] = new ILIDEData("Hindi", 11, "\"hi\"");
                    ret[99] = new ILIDEData("Hindi - India", 11, "\"hi-IN\"");
                    ret[100] = new ILIDEData("Hungarian", 11, "\"hu\"");
                    ret[101] = new ILIDEData("Hungarian - Hungary", 11, "\"hu-HU\"");
                    ret[102] = new ILIDEData("Icelandic", 11, "\"is\"");
                    ret[103] = new ILIDEData("Icelandic - Iceland", 11, "\"is-IS\"");
                    ret[104] = new ILIDEData("Indonesian", 11, "\"id\"");
                    ret[105] = new ILIDEData("Indonesian - Indonesia", 11, "\"id-ID\"");
                    ret[106] = new ILIDEData("Italian", 11, "\"it\"");
                    ret[107] = new ILIDEData("Italian - Italy", 11, "\"it-IT\"");
                    ret[108] = new ILIDEData("Italian - Switzerland", 11, "\"it-CH\"");
                    ret[109] = new ILIDEData("Japanese", 11, "\"ja\"");
                    ret[110] = new ILIDEData("Japanese - Japan", 11, "\"ja-JP\"");
                    ret[111] = new ILIDEData("Kannada", 11, "\"kn\"");
                    ret[112] = new ILIDEData("Kannada - India", 11, "\"kn-IN\"");
                    ret[113] = new ILIDEData("Kazakh", 11, "\"kk\"");
                    ret[114] = new ILIDEData("Kazakh - Kazakhstan", 11, "\"kk-KZ\"");
                    ret[115] = new ILIDEData("Konkani", 11, "\"kok\"");
                    ret[116] = new ILIDEData("Konkani - India", 11, "\"kok-IN\"");
                    ret[117] = new ILIDEData("Korean", 11, "\"ko\"");
                    ret[118] = new ILIDEData("Korean - Korea", 11, "\"ko-KR\"");
                    ret[119] = new ILIDEData("Kyrgyz", 11, "\"ky\"");
                    ret[120] = new ILIDEData("Kyrgyz - Kazakhstan", 11, "\"ky-KZ\"");
                    ret[121] = new ILIDEData("Latvian", 11, "\"lv\"");
                    ret[122] = new ILIDEData("Latvian - Latvia", 11, "\"lv-LV\"");
                    ret[123] = new ILIDEData("Lithuanian", 11, "\"lt\"");
                    ret[124] = new ILIDEData("Lithuanian - Lithuania", 11, "\"lt-LT\"");
                    ret[125] = new ILIDEData("Macedonian", 11, "\"mk\"");
                    ret[126] = new ILIDEData("Macedonian - FYROM", 11, "\"mk-MK\"");
                    ret[127] = new ILIDEData("Malay", 11, "\"ms\"");
                    ret[128] = new ILIDEData("Malay - Brunei", 11, "\"ms-BN\"");
                    ret[129] = new ILIDEData("Malay - Malaysia", 11, "\"ms-MY\"");
                    ret[130] = new ILIDEData("Marathi", 11, "\"mr\"");
                    ret[131] = new ILIDEData("Marathi - India", 11, "\"mr-IN\"");
                    ret[132] = new ILIDEData("Mongolian", 11, "\"mn\"");
                    ret[133] = new ILIDEData("Mongolian - Mongolia", 11, "\"mn-MN\"");
                    ret[134] = new ILIDEData("Norwegian", 11, "\"no\"");
                    ret[135] = new ILIDEData("Norwegian (Bokmål) - Norway", 11, "\"nb-NO\"");
                    ret[136] = new ILIDEData("Norwegian (Nynorsk) - Norway", 11, "\"nn-NO\"");
                    ret[137] = new ILIDEData("Polish", 11, "\"pl\"");
                    ret[138] = new ILIDEData("Polish - Poland", 11, "\"pl-PL\"");
                    ret[139] = new ILIDEData("Portuguese", 11, "\"pt\"");
                    ret[140] = new ILIDEData("Portuguese - Brazil", 11, "\"pt-BR\"");
                    ret[141] = new ILIDEData("Portuguese - Portugal", 11, "\"pt-PT\"");
                    ret[142] = new ILIDEData("Punjabi", 11, "\"pa\"");
                    ret[143] = new ILIDEData("Punjabi - India", 11, "\"pa-IN\"");
                    ret[144] = new ILIDEData("Romanian", 11, "\"ro\"");
                    ret[145] = new ILIDEData("Romanian - Romania", 11, "\"ro-RO\"");
                    ret[146] = new ILIDEData("Russian", 11, "\"ru\"");
                    ret[147] = new ILIDEData("Russian - Russia", 11, "\"ru-RU\"");
                    ret[148] = new ILIDEData("Sanskrit", 11, "\"sa\"");
                    ret[149] = new ILIDEData("Sanskrit - India", 11, "\"sa-IN\"");
                    ret[150] = new ILIDEData("Serbian (Cyrillic) - Serbia", 11, "\"sr-SP-Cyrl\"");
                    ret[151] = new ILIDEData("Serbian (Latin) - Serbia", 11, "\"sr-SP-Latn\"");
                    ret[152] = new ILIDEData("Slovak", 11, "\"sk\"");
                    ret[153] = new ILIDEData("Slovak - Slovakia", 11, "\"sk-SK\"");
                    ret[154] = new ILIDEData("Slovenian", 11, "\"sl\"");
                    ret[155] = new ILIDEData("Slovenian - Slovenia", 11, "\"sl-SI\"");
                    ret[156] = new ILIDEData("Spanish", 11, "\"es\"");
                    ret[157] = new ILIDEData("Spanish - Argentina", 11, "\"es-AR\"");
                    ret[158] = new ILIDEData("Spanish - Bolivia", 11, "\"es-BO\"");
                    ret[159] = new ILIDEData("Spanish - Chile", 11, "\"es-CL\"");
                    ret[160] = new ILIDEData("Spanish - Colombia", 11, "\"es-CO\"");
                    ret[161] = new ILIDEData("Spanish - Costa Rica", 11, "\"es-CR\"");
                    ret[162] = new ILIDEData("Spanish - Dominican Republic", 11, "\"es-DO\"");
                    ret[163] = new ILIDEData("Spanish - Ecuador", 11, "\"es-EC\"");
                    ret[164] = new ILIDEData("Spanish - El Salvador", 11, "\"es-SV\"");
                    ret[165] = new ILIDEData("Spanish - Guatemala", 11, "\"es-GT\"");
                    ret[166] = new ILIDEData("Spanish - Honduras", 11, "\"es-HN\"");
                    ret[167] = new ILIDEData("Spanish - Mexico", 11, "\"es-MX\"");
                    ret[168] = new ILIDEData("Spanish - Nicaragua", 11, "\"es-NI\"");
                    ret[169] = new ILIDEData("Spanish - Panama", 11, "\"es-PA\"");
                    ret[170] = new ILIDEData("Spanish - Paraguay", 11, "\"es-PY\"");
                    ret[171] = new ILIDEData("Spanish - Peru", 11, "\"es-PE\"");
                    ret[172] = new ILIDEData("Spanish - Puerto Rico", 11, "\"es-PR\"");
                    ret[173] = new ILIDEData("Spanish - Spain", 11, "\"es-ES\"");
                    ret[174] = new ILIDEData("Spanish - Uruguay", 11, "\"es-UY\"");
                    ret[175] = new ILIDEData("Spanish - Venezuela", 11, "\"es-VE\"");
                    ret[176] = new ILIDEData("Swahili", 11, "\"sw\"");
                    ret[177] = new ILIDEData("Swahili - Kenya", 11, "\"sw-KE\"");
                    ret[178] = new ILIDEData("Swedish", 11, "\"sv\"");
                    ret[179] = new ILIDEData("Swedish - Finland", 11, "\"sv-FI\"");
                    ret[180] = new ILIDEData("Swedish - Sweden", 11, "\"sv-SE\"");
                    ret[181] = new ILIDEData("Syriac", 11, "\"syr\"");
                    ret[182] = new ILIDEData("Syriac - Syria", 11, "\"syr-SY\"");
                    ret[183] = new ILIDEData("Tamil", 11, "\"ta\"");
                    ret[184] = new ILIDEData("Tamil - India", 11, "\"ta-IN\"");
                    ret[185] = new ILIDEData("Tatar", 11, "\"tt\"");
                    ret[186] = new ILIDEData("Tatar - Russia", 11, "\"tt-RU\"");
                    ret[187] = new ILIDEData("Telugu", 11, "\"te\"");
                    ret[188] = new ILIDEData("Telugu - India", 11, "\"te-IN\"");
                    ret[189] = new ILIDEData("Thai", 11, "\"th\"");
                    ret[190] = new ILIDEData("Thai - Thailand", 11, "\"th-TH\"");
                    ret[191] = new ILIDEData("Turkish", 11, "\"tr\"");
                    ret[192] = new ILIDEData("Turkish - Turkey", 11, "\"tr-TR\"");
                    ret[193] = new ILIDEData("Ukrainian", 11, "\"uk\"");
                    ret[194] = new ILIDEData("Ukrainian - Ukraine", 11, "\"uk-UA\"");
                    ret[195] = new ILIDEData("Urdu", 11, "\"ur\"");
                    ret[196] = new ILIDEData("Urdu - Pakistan", 11, "\"ur-PK\"");
                    ret[197] = new ILIDEData("Uzbek", 11, "\"uz\"");
                    ret[198] = new ILIDEData("Uzbek (Cyrillic) - Uzbekistan", 11, "\"uz-UZ-Cyrl\"");
                    ret[199] = new ILIDEData("Uzbek (Latin) - Uzbekistan", 11, "\"uz-UZ-Latn\"");
                    ret[200] = new ILIDEData("Vietnamese", 11, "\"vi\"");
                    ret[201] = new ILIDEData("Vietnamese - Vietnam", 11, "\"vi-VN\"");
                }
			}
			//[
			if (charTyped == ']')
			{
				// ']' is being typed, so fromBracket is '[' plus the partial alias with no ']'
				// yet, which the early parse could not split. Dropping the first character gives
				// the alias, so "[mscorlib" becomes "mscorlib". The extern translation below then
				// repeats the earlier step on this rebuilt name.
				assemblyName = fromBracket.Substring(1,fromBracket.Length-1);
				if (IntelliSense.parser != null)
				{
					if (inAssembly)
					{
						foreach(Parser.AssemblyExtern pe in IntelliSense.parser.AssembliesExtern)
						{
							if (pe.Alias == assemblyName)
							{
								assemblyName = pe.Name;
								break;
							}
						}
					}
				}
				// Unlike the earlier lookup, this one runs whether or not inAssembly is set. A
				// match switches loading to the reference's RealPath.
				foreach (Reference r in IntelliSense.refs)
                {
                    if (r.Alias == assemblyName)
                    {
                        assemblyName = r.RealPath;
                        fromReference = true;
                        break;
                    }
                }
                // With lastWord empty, the type filter below matches types whose namespace is "" or
                // null, which are the global types. Every other namespace then appears as a
                // namespace entry.
                lastWord = "";
                // Any failure while loading or reflecting, such as a name that loads no assembly,
                // lands in the empty catch after this block and leaves ret as it was at that
                // moment.
                try
                {
                    Assembly assembly;
                    if (fromReference)
                    {
                        assembly = Assembly.LoadFrom(assemblyName);
                    }
                    else
                    {
                        assembly = Assembly.LoadWithPartialName(assemblyName);
                    }
                    Module[] modules = assembly.GetModules();
					// namespaces is created once for all modules. ArrayList.IndexOf compares
					// strings by value, so each first segment is added only once, in the order it
					// is first seen.
					ArrayList namespaces = new ArrayList();
                    foreach (Module m in modules)
                    {
                        // Module.GetTypes returns nested and non-public types too, which is why
                        // both passes test the six nested flags.
                        Type[] types = m.GetTypes();
                        int count = 0;
                        foreach (Type type in types)
                        {
                            if (type.Namespace == lastWord || type.Namespace == null)
                            {
                                // The six IsNested flags cover every nested accessibility, so only
                                // top-level types are counted. The fill loop below must repeat
                                // this exact test to keep count and slot in step.
                                if (!type.IsNestedAssembly && !type.IsNestedFamANDAssem && !type.IsNestedFamily && !type.IsNestedFamORAssem && !type.IsNestedPrivate && !type.IsNestedPublic)
                                {
                                    count++;
                                }
                            }
                        }
                        // ret is sized from the first pass before any slot is written. The second
                        // pass walks types in the same order with the same two tests.
                        ret = new ILIDEData[count];
                        int slot = 0;
                        foreach (Type type in types)
                        {
                            if (type.Namespace == lastWord || type.Namespace == null)
                            {
                                if (!type.IsNestedAssembly && !type.IsNestedFamANDAssem && !type.IsNestedFamily && !type.IsNestedFamORAssem && !type.IsNestedPrivate && !type.IsNestedPublic)
                                {
                                    string name = type.Name;
                                    // Names containing '<', '>', '`', '$' or '-' are wrapped in
                                    // single quotes for the third argument, while the first
                                    // argument keeps type.FullName. A type named List`1, for
                                    // example, gets 'List`1' in quotes.
                                    if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
                                    {
                                        name = "'" + name + "'";
                                    }
                                    if (type.IsClass)
                                    {
                                        // mscorlib is loaded by partial name for each class to
                                        // fetch System.Delegate and System.MulticastDelegate. A
                                        // class deriving from either gets 1 and any other class
                                        // gets 0. IsSubclassOf is false for the type itself, so
                                        // System.Delegate itself gets 0.
                                        Assembly mscorlib = Assembly.LoadWithPartialName("mscorlib");
                                        Module mscorlibModule = mscorlib.GetModules()[0];
                                        Type delegateType = mscorlibModule.GetType("System.Delegate");
                                        Type multicastDelegateType = mscorlibModule.GetType("System.MulticastDelegate");
                                        if (type.IsSubclassOf(delegateType) || type.IsSubclassOf(multicastDelegateType))
                                        {
                                            ret[slot] = new ILIDEData(type.FullName, 1, name);
                                            slot++;
                                        }
                                        else
                                        {
                                            ret[slot] = new ILIDEData(type.FullName, 0, name);
                                            slot++;
                                        }
                                    }
                                    // IsClass, IsInterface and IsValueType exclude one another,
                                    // and IsEnum implies IsValueType. Each counted type therefore
                                    // takes exactly one of the four branches, so slot ends equal
                                    // to count: enums get 2, interfaces 4 and other value types 8.
                                    if (type.IsEnum)
                                    {
                                        ret[slot] = new ILIDEData(type.FullName, 2, name);
                                        slot++;
                                    }
                                    if (type.IsInterface)
                                    {
                                        ret[slot] = new ILIDEData(type.FullName, 4, name);
                                        slot++;
                                    }
                                    if (type.IsValueType && !type.IsEnum)
                                    {
                                        ret[slot] = new ILIDEData(type.FullName, 8, name);
                                        slot++;
                                    }
                                }
                            }
                        }
						foreach (Type type in types)
						{
							if (type.Namespace != lastWord)
							{
								try
                                {
                                    // An empty lastWord is found at index 0 of any namespace, so
                                    // every non-global namespace contributes its first segment. A
                                    // null namespace throws here and is skipped by the catch. For
                                    // example, "System.Collections.Generic" adds "System".
                                    if (type.Namespace.IndexOf(lastWord) != -1)
                                    {
                                        string namespaceName = type.Namespace;
                                            int j = namespaceName.IndexOf(".");
                                            string first;
                                            if (j == -1) {
                                                first =namespaceName;
                                            } else {
                                                first=namespaceName.Substring(0,j);
                                            }
                                        if (namespaces.IndexOf(first) == -1)
                                        {
                                            namespaces.Add(first);
                                        }
                                    }
                                }
                                catch { }
							}
						}
						// Each collected segment becomes an entry with 6 and the same text in both
						// arguments.
						ILIDEData[] namespaceItems = new ILIDEData[namespaces.Count];
						for (int g = 0; g != namespaces.Count; g++)
						{
							string namespaceName = (string)namespaces[g];
							namespaceItems[g] = new ILIDEData(namespaceName, 6, namespaceName);
						}
						// When no types qualified, only the namespace entries are returned;
						// otherwise the merge below puts them in front of the types.
						if (ret.Length == 0)
						{
							ret = namespaceItems;
						}
						else
						{
							// The merged list puts namespaces first, then types. Indices below
							// namespaces.Count come from namespaceItems, and the rest from ret
							// shifted by namespaces.Count.
							ILIDEData[] merged = new ILIDEData[namespaces.Count + ret.Length];
							for(int g = 0; g != namespaces.Count + ret.Length; g++){
								if (g >= namespaces.Count)
								{
									merged[g] = ret[g - namespaces.Count];
								}
								else 
								{
									merged[g] = namespaceItems[g];
								}
							}
							ret = merged;
						}
						
					}
                }
                catch { }
            //]
			}
			//.
			if (charTyped == '.')
			{
				// Outside an [alias] token, the word before the '.' is looked up as an opcode
				// prefix. Each case offers the endings that can follow it: the full opcode goes in
				// the first argument, and only the part after the typed '.' goes in the third. For
				// "bge", the entry "bge.un.s" carries "un.s".
				if (inAssembly == false)
				{
					// Spaces and tabs are trimmed so that an indented "br" still hits the "br"
					// case. A word that already has dots, such as "conv.ovf", has its own case for
					// the next segment.
					switch (lastWord.Trim(new char[] { '\t', ' '}))
					{
						case "add":
							ret = new ILIDEData[2];
							ret[0] = new ILIDEData("add.ovf", 10, "ovf");
							ret[1] = new ILIDEData("add.ovf.un", 10, "ovf.un");
							break;
						case "add.ovf":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("add.ovf.un", 10, "un");
							break;
						case "beq":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("beq.s", 10, "s");
							break;
						case "bge":
							ret = new ILIDEData[3];
							ret[0] = new ILIDEData("bge.s", 10, "s");
							ret[1] = new ILIDEData("bge.un", 10, "un");
							ret[2] = new ILIDEData("bge.un.s", 10, "un.s");
							break;
						case "bge.un":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("bge.un.s", 10, "s");
							break;
						case "bgt":
							ret = new ILIDEData[3];
							ret[0] = new ILIDEData("bgt.s", 10, "s");
							ret[1] = new ILIDEData("bgt.un", 10, "un");
							ret[2] = new ILIDEData("bgt.un.s", 10, "un.s");
							break;
						case "bgt.un":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("bgt.un.s", 10, "s");
							break;
						case "ble":
							ret = new ILIDEData[3];
							ret[0] = new ILIDEData("ble.s", 10, "s");
							ret[1] = new ILIDEData("ble.un", 10, "un");
							ret[2] = new ILIDEData("ble.un.s", 10, "un.s");
							break;
						case "ble.un":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("ble.un.s", 10, "s");
							break;
						case "blt":
							ret = new ILIDEData[3];
							ret[0] = new ILIDEData("blt.s", 10, "s");
							ret[1] = new ILIDEData("blt.un", 10, "un");
							ret[2] = new ILIDEData("blt.un.s", 10, "un.s");
							break;
						case "blt.un":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("blt.un.s", 10, "s");
							break;
						case "bne":
							ret = new ILIDEData[2];
							ret[0] = new ILIDEData("bne.un", 10, "un");
							ret[1] = new ILIDEData("bne.un.s", 10, "un.s");
							break;
						case "bne.un":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("bne.un.s", 10, "s");
							break;
						case "br":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("br.s", 10, "s");
							break;
						case "brfalse":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("brfalse.s", 10, "s");
							break;
						case "brnull":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("brnull.s", 10, "s");
							break;
						case "brzero":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("brzero.s", 10, "s");
							break;
						case "brtrue":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("brtrue.s", 10, "s");
							break;
						case "cgt":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("cgt.un", 10, "un");
							break;
						case "clt":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("clt.un", 10, "un");
							break;
						case "conv":
							ret = new ILIDEData[34];
							ret[0] = new ILIDEData("conv.i", 10, "i");
							ret[1] = new ILIDEData("conv.i1", 10, "i1");
							ret[2] = new ILIDEData("conv.i2", 10, "i2");
							ret[3] = new ILIDEData("conv.i4", 10, "i4");
							ret[4] = new ILIDEData("conv.i8", 10, "i8");
							ret[5] = new ILIDEData("conv.ovf.", 10, "ovf");
							ret[6] = new ILIDEData("conv.ovf.i", 10, "ovf.i");
							ret[7] = new ILIDEData("conv.ovf.i.un", 10, "ovf.i.un");
							ret[8] = new ILIDEData("conv.ovf.i1", 10, "ovf.i1");
							ret[9] = new ILIDEData("conv.ovf.i1.un", 10, "ovf.i1.un");
							ret[10] = new ILIDEData("conv.ovf.i2", 10, "ovf.i2");
							ret[11] = new ILIDEData("conv.ovf.i2.un", 10, "ovf.i2.un");
							ret[12] = new ILIDEData("conv.ovf.i4", 10, "ovf.i4");
							ret[13] = new ILIDEData("conv.ovf.i4.un", 10, "ovf.i4.un");
							ret[14] = new ILIDEData("conv.ovf.i8", 10, "ovf.i8");
							ret[15] = new ILIDEData("conv.ovf.i8.un", 10, "ovf.i8.un");
							ret[16] = new ILIDEData("conv.ovf.u", 10, "ovf.u");
							ret[17] = new ILIDEData("conv.ovf.u.un", 10, "ovf.u.un");
							ret[18] = new ILIDEData("conv.ovf.u1", 10, "ovf.u1");
							ret[19] = new ILIDEData("conv.ovf.u1.un", 10, "ovf.u1.un");
							ret[20] = new ILIDEData("conv.ovf.u2", 10, "ovf.u2");
							ret[21] = new ILIDEData("conv.ovf.u2.un", 10, "ovf.u2.un");
							ret[22] = new ILIDEData("conv.ovf.u4", 10, "ovf.u4");
							ret[23] = new ILIDEData("conv.ovf.u4.un", 10, "ovf.u4.un");
							ret[24] = new ILIDEData("conv.ovf.u8", 10, "ovf.u8");
							ret[25] = new ILIDEData("conv.ovf.u8.un", 10, "ovf.u8.un");
							ret[26] = new ILIDEData("conv.r.un", 10, "r.un");
							ret[27] = new ILIDEData("conv.r4", 10, "r4");
							ret[28] = new ILIDEData("conv.r8", 10, "r8");
                            ret[29] = new ILIDEData("conv.u", 10, "u");
							ret[30] = new ILIDEData("conv.u1", 10, "u1");
							ret[31] = new ILIDEData("conv.u2", 10, "u2");
							ret[32] = new ILIDEData("conv.u4", 10, "u4");
							ret[33] = new ILIDEData("conv.u8", 10, "u8");
							break;
						case "conv.r":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.r.un", 10, "un");
							break;
						case "conv.ovf":
							ret = new ILIDEData[20];
							ret[0] = new ILIDEData("conv.ovf.i", 10, "i");
							ret[1] = new ILIDEData("conv.ovf.i.un", 10, "i.un");
							ret[2] = new ILIDEData("conv.ovf.i1", 10, "i1");
							ret[3] = new ILIDEData("conv.ovf.i1.un", 10, "i1.un");
							ret[4] = new ILIDEData("conv.ovf.i2", 10, "i2");
							ret[5] = new ILIDEData("conv.ovf.i2.un", 10, "i2.un");
							ret[6] = new ILIDEData("conv.ovf.i4", 10, "i4");
							ret[7] = new ILIDEData("conv.ovf.i4.un", 10, "i4.un");
							ret[8] = new ILIDEData("conv.ovf.i8", 10, "i8");
							ret[9] = new ILIDEData("conv.ovf.i8.un", 10, "i8.un");
							ret[10] = new ILIDEData("conv.ovf.u", 10, "u");
							ret[11] = new ILIDEData("conv.ovf.u.un", 10, "u.un");
							ret[12] = new ILIDEData("conv.ovf.u1", 10, "u1");
							ret[13] = new ILIDEData("conv.ovf.u1.un", 10, "u1.un");
							ret[14] = new ILIDEData("conv.ovf.u2", 10, "u2");
							ret[15] = new ILIDEData("conv.ovf.u2.un", 10, "u2.un");
							ret[16] = new ILIDEData("conv.ovf.u4", 10, "u4");
							ret[17] = new ILIDEData("conv.ovf.u4.un", 10, "u4.un");
							ret[18] = new ILIDEData("conv.ovf.u8", 10, "u8");
							ret[19] = new ILIDEData("conv.ovf.u8.un", 10, "u8.un");
							break;
						case "conv.ovf.i":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.i.un", 10, "un");
							break;
						case "conv.ovf.i1":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.i1.un", 10, "un");
							break;
						case "conv.ovf.i2":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.i2.un", 10, "un");
							break;
						case "conv.ovf.i4":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.i4.un", 10, "un");
							break;
						case "conv.ovf.i8":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.i8.un", 10, "un");
							break;
						case "conv.ovf.u":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.u.un", 10, "un");
							break;
						case "conv.ovf.u1":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.u1.un", 10, "un");
							break;
						case "conv.ovf.u2":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.u2.un", 10, "un");
							break;
						case "conv.ovf.u4":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.u4.un", 10, "un");
							break;
						case "conv.ovf.u8":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("conv.ovf.u8.un", 10, "un");
							break;
						case "div":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("div.un", 10, "un");
							break;
						case "ldarg":
							ret = new ILIDEData[5];
							ret[0] = new ILIDEData("ldarg.0", 10, "0");
							ret[1] = new ILIDEData("ldarg.1", 10, "1");
							ret[2] = new ILIDEData("ldarg.2", 10, "2");
							ret[3] = new ILIDEData("ldarg.3", 10, "3");
							ret[4] = new ILIDEData("ldarg.s", 10, "s");
							break;
						case "ldarga":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("ldarga.s", 10, "s");
							break;
						case "ldc":
							ret = new ILIDEData[15];
							ret[0] = new ILIDEData("ldc.i4", 10, "i4");
							ret[1] = new ILIDEData("ldc.i4.0", 10, "i4.0");
							ret[2] = new ILIDEData("ldc.i4.1", 10, "i4.1");
							ret[3] = new ILIDEData("ldc.i4.2", 10, "i4.2");
							ret[4] = new ILIDEData("ldc.i4.3", 10, "i4.3");
							ret[5] = new ILIDEData("ldc.i4.4", 10, "i4.4");
							ret[6] = new ILIDEData("ldc.i4.5", 10, "i4.5");
							ret[7] = new ILIDEData("ldc.i4.6", 10, "i4.6");
							ret[8] = new ILIDEData("ldc.i4.7", 10, "i4.7");
							ret[9] = new ILIDEData("ldc.i4.8", 10, "i4.8");
							ret[10] = new ILIDEData("ldc.i4.m1", 10, "i4.m1");
							ret[11] = new ILIDEData("ldc.i4.s", 10, "i4.s");
							ret[12] = new ILIDEData("ldc.i8", 10, "i8");
							ret[13] = new ILIDEData("ldc.r4", 10, "r4");
							ret[14] = new ILIDEData("ldc.r8", 10, "r8");
							break;
						case "ldc.i4":
							ret = new ILIDEData[11];
							ret[0] = new ILIDEData("ldc.i4.0", 10, "0");
							ret[1] = new ILIDEData("ldc.i4.1", 10, "1");
							ret[2] = new ILIDEData("ldc.i4.2", 10, "2");
							ret[3] = new ILIDEData("ldc.i4.3", 10, "3");
							ret[4] = new ILIDEData("ldc.i4.4", 10, "4");
							ret[5] = new ILIDEData("ldc.i4.5", 10, "5");
							ret[6] = new ILIDEData("ldc.i4.6", 10, "6");
							ret[7] = new ILIDEData("ldc.i4.7", 10, "7");
							ret[8] = new ILIDEData("ldc.i4.8", 10, "8");
							ret[9] = new ILIDEData("ldc.i4.m1", 10, "m1");
							ret[10] = new ILIDEData("ldc.i4.s", 10, "s");
							break;
						case "ldelem":
							ret = new ILIDEData[12];
							ret[0] = new ILIDEData("ldelem.i", 10, "i");
							ret[1] = new ILIDEData("ldelem.i1", 10, "i1");
							ret[2] = new ILIDEData("ldelem.i2", 10, "i2");
							ret[3] = new ILIDEData("ldelem.i4", 10, "i4");
							ret[4] = new ILIDEData("ldelem.i8", 10, "i8");
							ret[5] = new ILIDEData("ldelem.r4", 10, "r4");
							ret[6] = new ILIDEData("ldelem.r8", 10, "r8");
							ret[7] = new ILIDEData("ldelem.ref", 10, "ref");
							ret[8] = new ILIDEData("ldelem.u1", 10, "u1");
							ret[9] = new ILIDEData("ldelem.u2", 10, "u2");
							ret[10] = new ILIDEData("ldelem.u4", 10, "u4");
							ret[11] = new ILIDEData("ldelem.u8", 10, "u8");
							break;
						case "ldind":
							ret = new ILIDEData[12];
							ret[0] = new ILIDEData("ldind.i", 10, "i");
							ret[1] = new ILIDEData("ldind.i1", 10, "i1");
							ret[2] = new ILIDEData("ldind.i2", 10, "i2");
							ret[3] = new ILIDEData("ldind.i4", 10, "i4");
							ret[4] = new ILIDEData("ldind.i8", 10, "i8");
							ret[5] = new ILIDEData("ldind.r4", 10, "r4");
							ret[6] = new ILIDEData("ldind.r8", 10, "r8");
							ret[7] = new ILIDEData("ldind.ref", 10, "ref");
							ret[8] = new ILIDEData("ldind.u1", 10, "u1");
							ret[9] = new ILIDEData("ldind.u2", 10, "u2");
							ret[10] = new ILIDEData("ldind.u4", 10, "u4");
							ret[11] = new ILIDEData("ldind.u8", 10, "u8");
							break;
						case "ldloc":
							ret = new ILIDEData[5];
							ret[0] = new ILIDEData("ldloc.0", 10, "0");
							ret[1] = new ILIDEData("ldloc.1", 10, "1");
							ret[2] = new ILIDEData("ldloc.2", 10, "2");
							ret[3] = new ILIDEData("ldloc.3", 10, "3");
							ret[4] = new ILIDEData("ldloc.s", 10, "s");
							break;
						case "ldloca":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("ldloca.s", 10, "s");
							break;
						case "leave":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("leave.s", 10, "s");
							break;
						case "mul":
							ret = new ILIDEData[2];
							ret[0] = new ILIDEData("mul.ovf", 10, "ovf");
							ret[1] = new ILIDEData("mul.ovf.un", 10, "ovf.un");
							break;
						case "mul.ovf":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("mul.ovf.un", 10, "un");
							break;
						case "rem":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("rem.un", 10, "un");
							break;
						case "shr":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("shr.un", 10, "un");
							break;
						case "starg":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("starg.s", 10, "s");
							break;
						case "stelem":
							ret = new ILIDEData[8];
							ret[0] = new ILIDEData("stelem.i", 10, "i");
							ret[1] = new ILIDEData("stelem.i1", 10, "i1");
							ret[2] = new ILIDEData("stelem.i2", 10, "i2");
							ret[3] = new ILIDEData("stelem.i4", 10, "i4");
							ret[4] = new ILIDEData("stelem.i8", 10, "i8");
							ret[5] = new ILIDEData("stelem.r4", 10, "r4");
							ret[6] = new ILIDEData("stelem.r8", 10, "r8");
							ret[7] = new ILIDEData("stelem.ref", 10, "ref");
							break;
						case "stind":
							ret = new ILIDEData[8];
							ret[0] = new ILIDEData("stind.i", 10, "i");
							ret[1] = new ILIDEData("stind.i1", 10, "i1");
							ret[2] = new ILIDEData("stind.i2", 10, "i2");
							ret[3] = new ILIDEData("stind.i4", 10, "i4");
							ret[4] = new ILIDEData("stind.i8", 10, "i8");
							ret[5] = new ILIDEData("stind.r4", 10, "r4");
							ret[6] = new ILIDEData("stind.r8", 10, "r8");
							ret[7] = new ILIDEData("stind.ref", 10, "ref");
							break;
						case "stloc":
							ret = new ILIDEData[5];
							ret[0] = new ILIDEData("stloc.0", 10, "0");
							ret[1] = new ILIDEData("stloc.1", 10, "1");
							ret[2] = new ILIDEData("stloc.2", 10, "2");
							ret[3] = new ILIDEData("stloc.3", 10, "3");
							ret[4] = new ILIDEData("stloc.s", 10, "s");
							break;
						case "sub":
							ret = new ILIDEData[2];
							ret[0] = new ILIDEData("sub.ovf", 10, "ovf");
							ret[1] = new ILIDEData("sub.ovf.un", 10, "ovf.un");
							break;
						case "sub.ovf":
							ret = new ILIDEData[1];
							ret[0] = new ILIDEData("sub.ovf.un", 10, "un");
							break;
						case "volatile":
							ret = new ILIDEData[11];
							// volatile. and tail. are prefixes written before another instruction,
							// so each third argument starts with a space and holds a whole
							// instruction name. For "tail", typing '.' offers " call", " calli"
							// and " callvirt".
							ret[0] = new ILIDEData("volatile. ldind", 10, " ldind");
							ret[1] = new ILIDEData("volatile. stind", 10, " stind");
							ret[2] = new ILIDEData("volatile. ldfld", 10, " ldfld");
							ret[3] = new ILIDEData("volatile. stfld", 10, " stfld");
							ret[4] = new ILIDEData("volatile. ldobj", 10, " ldobj");
							ret[5] = new ILIDEData("volatile. stobj", 10, " stobj");
							ret[6] = new ILIDEData("volatile. initblk", 10, " initblk");
							ret[7] = new ILIDEData("volatile. stblk", 10, " stblk");
							ret[8] = new ILIDEData("volatile. cpblk", 10, " cpblk");
							ret[9] = new ILIDEData("volatile. ldsfld", 10, " ldsfld");
							ret[10] = new ILIDEData("volatile. stsfld", 10, " stsfld");
							break;
						case "tail":
							ret = new ILIDEData[3];
							ret[0] = new ILIDEData("tail. call", 10, " call");
							ret[1] = new ILIDEData("tail. calli", 10, " calli");
							ret[2] = new ILIDEData("tail. callvirt", 10, " callvirt");
							break;
						default:
							// Any other word is treated as a dotted namespace path in the parsed
							// model. GetNamespace returns null when IntelliSense.parser is null or
							// a segment is missing, and ret then stays empty. For "My.Core", the
							// child namespaces and classes of My.Core are listed.
							Parser.Namespace parsedNamespace = GetNamespace(lastWord.Trim(new char[] { '\t', ' ' }), IntelliSense.parser);
							if (parsedNamespace != null)
							{
								// Closures and unions are added to the size only when ILXSupport
								// is on. The fill loops test the same flag, so every slot from 0
								// to size - 1 is written.
								int size = parsedNamespace.Namespaces.Count + parsedNamespace.Classes.Count;
								if (IntelliSense.ILXSupport)
								{
									size = size + parsedNamespace.Closures.Count + parsedNamespace.Classunions.Count;
								}
								// Slots run namespaces first, then classes from
								// parsedNamespace.Namespaces.Count, then closures, then unions after both.
								ret = new ILIDEData[size];
								for (int slot = 0; slot < parsedNamespace.Namespaces.Count; slot++)
								{
									Parser.Namespace child = (Parser.Namespace)parsedNamespace.Namespaces[slot];
									ret[slot] = new ILIDEData(child.Name, 6, child.Name);
								}
								for (int v = 0; v < parsedNamespace.Classes.Count; v++)
								{
									Parser.Class cls = (Parser.Class)parsedNamespace.Classes[v];
									// image starts at 0, and the if chain maps Delegate to 1, Enum
									// to 2, Interface to 4, ValueType to 8 and Object to 0, the
									// same numbers the reflection branches use. Any other
									// ClassTypes value keeps 0.
									int image = 0;
									if (cls.Type == Parser.ClassTypes.Delegate)
									{
										image = 1;
									}
									if (cls.Type == Parser.ClassTypes.Enum)
									{
										image = 2;
									}
									if (cls.Type == Parser.ClassTypes.Interface)
									{
										image = 4;
									}
									if (cls.Type == Parser.ClassTypes.Object)
									{
										image = 0;
									}
									if (cls.Type == Parser.ClassTypes.ValueType)
									{
										image = 8;
									}
									string insert = cls.Name;
									string display = cls.Name;
									// A generic class gets angle brackets in two forms. With
									// generics T constrained by C and U constrained by D,
									// typeSpecs is ",TypeSpec,TypeSpec", and trimming the commas
									// gives insert "Name<TypeSpec,TypeSpec>", while display
									// becomes "Name<(C) T,(D) U>". A non-null but empty list
									// leaves both as the plain name.
									if (cls.Generics != null)
									{
										if (cls.Generics.Count > 0)
										{
											string typeSpecs = "";
											string parameters = "";
											foreach(Parser.GenericSpec g in cls.Generics)
											{
												typeSpecs = typeSpecs + ",TypeSpec";
												parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
											}
											insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
											display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
										}
									}
									// Classes follow the Namespaces.Count namespace slots, so
									// class v lands in slot Namespaces.Count + v.
									ret[parsedNamespace.Namespaces.Count + v] = new ILIDEData(display, image, insert);
								}
								if (IntelliSense.ILXSupport)
								{
									//CLOSURES
									for (int v = 0; v < parsedNamespace.Closures.Count; v++)
									{
										Parser.Closure cls = (Parser.Closure)parsedNamespace.Closures[v];
										string insert = cls.Name;
										string display = cls.Name;
										if (cls.Generics != null)
										{
											if (cls.Generics.Count > 0)
											{
												string typeSpecs = "";
												string parameters = "";
												foreach (Parser.GenericSpec g in cls.Generics)
												{
													typeSpecs = typeSpecs + ",TypeSpec";
													parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
												}
												insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
												display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
											}
										}
										// Closures show their Environment in parentheses after the
										// name and use 13. Closure v goes after all namespaces and
										// classes.
										display = display + " (" + cls.Environment + ")";
										ret[parsedNamespace.Namespaces.Count + parsedNamespace.Classes.Count + v] = new ILIDEData(display, 13, insert);
									}
									//UNIONS
									for (int v = 0; v < parsedNamespace.Classunions.Count; v++)
									{
										Parser.Classunion cls = (Parser.Classunion)parsedNamespace.Classunions[v];
										string insert = cls.Name;
										string display = cls.Name;
										if (cls.Generics != null)
										{
											if (cls.Generics.Count > 0)
											{
												string typeSpecs = "";
												string parameters = "";
												foreach (Parser.GenericSpec g in cls.Generics)
												{
													typeSpecs = typeSpecs + ",TypeSpec";
													parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
												}
												insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
												display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
											}
										}
										// Unions use 15 and go after the closures, so with 1
										// namespace, 2 classes and 3 closures the first union
										// lands in slot 6.
										ret[parsedNamespace.Namespaces.Count + parsedNamespace.Classes.Count + parsedNamespace.Closures.Count + v] = new ILIDEData(display, 15, insert);
									}
								}
							}
							break;
					}
				}
                //SHORTCUT
                else
                {
                    // Inside an [alias] token, the '.' follows a namespace, such as "System" in
                    // "[mscorlib]System". The assembly is loaded as in the ']' branch, and its
                    // top-level types in exactly that namespace are listed, with the next
                    // namespace segments in front.
                    try
                    {
                        Assembly assembly;
                        if (fromReference)
                        {
                            assembly = Assembly.LoadFrom(assemblyName);
                        }
                        else
                        {
                            assembly = Assembly.LoadWithPartialName(assemblyName);
                        }
                        Module[] modules = assembly.GetModules();
						ArrayList namespaces = new ArrayList();
                        foreach (Module m in modules)
                        {
                            Type[] types = m.GetTypes();
                            int count = 0;
                            foreach (Type type in types)
                            {
                                // Only types whose Namespace equals lastWord are counted here.
                                // Types without a namespace do not match a non-null lastWord,
                                // unlike in the ']' branch, which also lets null namespaces
                                // through.
                                if (type.Namespace == lastWord)
                                {
                                    if (!type.IsNestedAssembly && !type.IsNestedFamANDAssem && !type.IsNestedFamily && !type.IsNestedFamORAssem && !type.IsNestedPrivate && !type.IsNestedPublic)
                                    {
                                        count++;
                                    }
                                }
                            }
                            ret = new ILIDEData[count];
                            int slot = 0;
                            foreach (Type type in types)
                            {
                                if (type.Namespace == lastWord)
                                {
                                    if (!type.IsNestedAssembly && !type.IsNestedFamANDAssem && !type.IsNestedFamily && !type.IsNestedFamORAssem && !type.IsNestedPrivate && !type.IsNestedPublic)
                                    {
                                        string name = type.Name;
                                        if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
                                        {
                                            name = "'" + name + "'";
                                        }
                                        if (type.IsClass)
                                        {
                                            Assembly mscorlib = Assembly.LoadWithPartialName("mscorlib");
                                            Module mscorlibModule = mscorlib.GetModules()[0];
                                            Type delegateType = mscorlibModule.GetType("System.Delegate");
                                            Type multicastDelegateType = mscorlibModule.GetType("System.MulticastDelegate");
                                            if (type.IsSubclassOf(delegateType) || type.IsSubclassOf(multicastDelegateType))
                                            {
                                                ret[slot] = new ILIDEData(type.FullName, 1, name);
                                                slot++;
                                            }
                                            else
                                            {
                                                ret[slot] = new ILIDEData(type.FullName, 0, name);
                                                slot++;
                                            }
                                        }
                                        if (type.IsEnum)
                                        {
                                            ret[slot] = new ILIDEData(type.FullName, 2, name);
                                            slot++;
                                        }
                                        if (type.IsInterface)
                                        {
                                            ret[slot] = new ILIDEData(type.FullName, 4, name);
                                            slot++;
                                        }
                                        if (type.IsValueType && !type.IsEnum)
                                        {
                                            ret[slot] = new ILIDEData(type.FullName, 8, name);
                                            slot++;
                                        }
                                    }
                                }
                            }
							foreach (Type type in types)
							{
								if (type.Namespace != lastWord)
								{
									try
									{
										if (type.Namespace.IndexOf(lastWord) != -1)
										{
											string namespaceName = type.Namespace;
											// This assumes the namespace starts with lastWord followed
											// by a dot, and keeps the next segment. For example,
											// with lastWord "System" and "System.Collections.Generic" it
											// gives "Collections". A namespace that only contains
											// lastWord elsewhere, or is shorter, throws and is skipped
											// by the catch.
											string rest = namespaceName.Substring(lastWord.Length + 1);
											int j = rest.IndexOf(".");
											string first;
											if (j == -1)
											{
												first = rest;
											}
											else
											{
												first = rest.Substring(0, j);
											}
											if (namespaces.IndexOf(first) == -1)
											{
												namespaces.Add(first);
											}
										}
									}
									catch { }
								}
							}
							ILIDEData[] namespaceItems = new ILIDEData[namespaces.Count];
							for (int g = 0; g != namespaces.Count; g++)
							{
								string namespaceName = (string)namespaces[g];
								namespaceItems[g] = new ILIDEData(namespaceName, 6, namespaceName);
							}
							if (ret.Length == 0)
							{
								ret = namespaceItems;
							}
							else
							{
								// This is the same merge as in the ']' branch. With 2 segments and
								// 3 types, the merged array has 5 slots, and the types sit at 2 to
								// 4.
								ILIDEData[] merged = new ILIDEData[namespaces.Count + ret.Length];
								for (int g = 0; g != namespaces.Count + ret.Length; g++)
								{
									if (g >= namespaces.Count)
									{
										merged[g] = ret[g - namespaces.Count];
									}
									else
									{
										merged[g] = namespaceItems[g];
									}
								}
								ret = merged;
							}
						}
                    }
                    catch { }
                }
			}
			///
			if (charTyped == '/')
			{
				if (!inAssembly)
				{
					// After '/', the classes nested in a source class are listed. Only tabs are
					// trimmed, so a leading space in lastWord makes the lookup fail and nothing is
					// listed.
					Parser.Class cls = GetClass(lastWord.Trim(new char[] { '\t' }), IntelliSense.parser);
					// A null class, from a null parser or an unknown name, leaves ret empty. A
					// dotted name whose namespace is missing makes GetClass throw, and the outer
					// catch also turns that into an empty list.
					if (cls != null)
					{
						// Only the class's own nested lists are offered: Classes always, and
						// Closures and Classunions only with ILXSupport, in that slot order. Each
						// entry is built as in the namespace listing, with the same numbers and
						// generic text.
						int size = cls.Classes.Count;
						if (IntelliSense.ILXSupport)
						{
							size = size + cls.Closures.Count + cls.Classunions.Count;
						}
						ret = new ILIDEData[size];
						for (int v = 0; v < cls.Classes.Count; v++)
						{
							Parser.Class sub = (Parser.Class)cls.Classes[v];
							int image = 0;
							if (sub.Type == Parser.ClassTypes.Delegate)
							{
								image = 1;
							}
							if (sub.Type == Parser.ClassTypes.Enum)
							{
								image = 2;
							}
							if (sub.Type == Parser.ClassTypes.Interface)
							{
								image = 4;
							}
							if (sub.Type == Parser.ClassTypes.Object)
							{
								image = 0;
							}
							if (sub.Type == Parser.ClassTypes.ValueType)
							{
								image = 8;
							}
							string insert = sub.Name;
							string display = sub.Name;
							if (sub.Generics != null)
							{
								if (sub.Generics.Count > 0)
								{
									string typeSpecs = "";
									string parameters = "";
									foreach (Parser.GenericSpec g in sub.Generics)
									{
										typeSpecs = typeSpecs + ",TypeSpec";
										parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
									}
									insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
									display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
								}
							}
							ret[v] = new ILIDEData(display, image, insert);
						}
						if (IntelliSense.ILXSupport)
						{
							//CLOSURES
							for (int v = 0; v < cls.Closures.Count; v++)
							{
								Parser.Closure clo = (Parser.Closure)cls.Closures[v];
								string insert = clo.Name;
								string display = clo.Name;
								if (clo.Generics != null)
								{
									if (clo.Generics.Count > 0)
									{
										string typeSpecs = "";
										string parameters = "";
										foreach (Parser.GenericSpec g in clo.Generics)
										{
											typeSpecs = typeSpecs + ",TypeSpec";
											parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
										}
										insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
										display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
									}
								}
								display = display + " (" + clo.Environment + ")";
								// Closure v goes after the cls.Classes.Count nested classes, and
								// union v below goes after the closures as well.
								ret[cls.Classes.Count + v] = new ILIDEData(display, 13, insert);
							}
							//UNIONS
							for (int v = 0; v < cls.Classunions.Count; v++)
							{
								Parser.Classunion un = (Parser.Classunion)cls.Classunions[v];
								string insert = un.Name;
								string display = un.Name;
								if (un.Generics != null)
								{
									if (un.Generics.Count > 0)
									{
										string typeSpecs = "";
										string parameters = "";
										foreach (Parser.GenericSpec g in un.Generics)
										{
											typeSpecs = typeSpecs + ",TypeSpec";
											parameters = parameters + ",(" + g.Constraint + ") " + g.Name;
										}
										insert = insert + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
										display = display + "<" + parameters.Trim(new char[] { ',' }) + ">";
									}
								}
								ret[cls.Classes.Count + cls.Closures.Count + v] = new ILIDEData(display, 15, insert);
							}
						}
					}
				}
				else
				{
					// Inside an [alias] token, the '/' follows a type name, and that type's
					// reflected nested types are listed.
					try
					{
						int dot = 0;
						string typeName = "";
						if (lastWord.IndexOf(".") != -1)
						{
							// The text after the last dot is the declaring type name, and the text
							// before it is the namespace. For example, "System.Environment" gives
							// typeName = "Environment" and lastWord = "System".
							dot = lastWord.LastIndexOf(".");
							typeName = lastWord.Substring(dot + 1);
							lastWord = lastWord.Substring(0, dot);
						}
						else
						{
							typeName = lastWord;
							// A null lastWord matches types with no namespace, and nested types report
							// their declaring type's namespace.
							lastWord = null;
						}
						// Single quotes at either end are stripped, so a quoted name such as
						// 'List`1' compares equal to DeclaringType.Name.
						typeName = typeName.Trim(new char[] { '\'' });
						Assembly assembly;
						if (fromReference)
						{
							assembly = Assembly.LoadFrom(assemblyName);
						}
						else
						{
							assembly = Assembly.LoadWithPartialName(assemblyName);
						}
						Module[] modules = assembly.GetModules();
						foreach (Module m in modules)
						{
							Type[] types = m.GetTypes();
							int count = 0;
							foreach (Type type in types)
							{
								// Nested types are matched by the simple name of their declaring
								// type, within the namespace held in lastWord. For
								// "System.Environment", the types nested in a type named
								// Environment in namespace System are listed. The second pass
								// repeats all three tests so that the slots line up with count.
								if (type.Namespace == lastWord)
								{
									if (type.IsNestedAssembly || type.IsNestedFamANDAssem || type.IsNestedFamily || type.IsNestedFamORAssem || type.IsNestedPrivate || type.IsNestedPublic)
									{
										if (type.DeclaringType.Name == typeName)
										{
											count++;
										}
									}
								}
							}
							ret = new ILIDEData[count];
							int slot = 0;
							foreach (Type type in types)
							{
								if (type.Namespace == lastWord)
								{
									if (type.IsNestedAssembly || type.IsNestedFamANDAssem || type.IsNestedFamily || type.IsNestedFamORAssem || type.IsNestedPrivate || type.IsNestedPublic)
									{
										if (type.DeclaringType.Name == typeName)
										{
											string name = type.Name;
											if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
											{
												name = "'" + name + "'";
											}
											if (type.IsClass)
											{
												Assembly mscorlib = Assembly.LoadWithPartialName("mscorlib");
												Module mscorlibModule = mscorlib.GetModules()[0];
												Type delegateType = mscorlibModule.GetType("System.Delegate");
												Type multicastDelegateType = mscorlibModule.GetType("System.MulticastDelegate");
												if (type.IsSubclassOf(delegateType) || type.IsSubclassOf(multicastDelegateType))
												{
													ret[slot] = new ILIDEData(type.FullName, 1, name);
													slot++;
												}
												else
												{
													ret[slot] = new ILIDEData(type.FullName, 0, name);
													slot++;
												}
											}
											if (type.IsEnum)
											{
												ret[slot] = new ILIDEData(type.FullName, 2, name);
												slot++;
											}
											if (type.IsInterface)
											{
												ret[slot] = new ILIDEData(type.FullName, 4, name);
												slot++;
											}
											if (type.IsValueType && !type.IsEnum)
											{
												ret[slot] = new ILIDEData(type.FullName, 8, name);
												slot++;
											}
										}
									}
								}
							}
						}
					}
					catch
					{
						// Any exception in this branch, such as a name that loads no assembly,
						// pops up this box. Failures in the other reflection branches are dropped
						// silently.
						MessageBox.Show("Err");
					}
				}
			}
			//:
			if (charTyped == ':')
			{
				if (!inAssembly)
				{
					// lastWord is ":" only when the character before the one being typed is a colon. So
					// "::" with nothing before it lists the global methods and fields.
					if (lastWord == ":")
					{
						if (IntelliSense.parser != null)
						{
							// The global Methods fill the first Methods.Count slots and the global
							// Fields fill the rest, so every slot is written.
							ret = new ILIDEData[IntelliSense.parser.Methods.Count + IntelliSense.parser.Fields.Count];
							int main_i = 0;
							foreach (Parser.Method mthd in IntelliSense.parser.Methods)
							{
								// Global methods put the generic parameter names into the third
								// argument and TypeSpec placeholders into the signature, the
								// reverse of the class listings. For a method Foo with generics T
								// and U, dispname is "Foo<T,U>" and the signature shows
								// "Foo<TypeSpec,TypeSpec>".
								string dispname = mthd.Name;
								string curname = mthd.Name;
								//Generic Name Fix
								if (mthd.Generics != null)
								{
									if (mthd.Generics.Count > 0)
									{
										string typeSpecs = "";
										string parameters = "";
										foreach(Parser.GenericSpec g in mthd.Generics)
										{
											typeSpecs=typeSpecs+",TypeSpec";
											parameters=parameters+","+g.Name;
										}
										dispname = dispname + "<" + parameters.Trim(new char[] { ',' }) + ">";
										curname = curname + "<" + typeSpecs.Trim(new char[] { ',' }) + ">";
									}
								}
								//Method Display
								string signature = mthd.ReturnType + " " + curname + "( " + mthd.ParamSignature + " )";
								ret[main_i] = new ILIDEData(signature, 5, dispname);
								main_i++;
							}
							foreach (Parser.Field fld in IntelliSense.parser.Fields)
							{
                                string display = "";
								// The field text depends on FieldType: DataLabel adds " at " and
								// the label, Value adds " = " and the value, and Normal shows only
								// the type and name. Any other FieldType leaves the text empty.
								if (fld.FieldType == Parser.FieldTypes.DataLabel)
								{
									display = fld.Type + " " + fld.Name + " at " + fld.LabelOrValue;
								}
								if (fld.FieldType == Parser.FieldTypes.Value)
								{
									display = fld.Type + " " + fld.Name + " = " + fld.LabelOrValue;
								}
                                if (fld.FieldType == Parser.FieldTypes.Normal)
                                {
                                    display = fld.Type + " " + fld.Name;
                                }
								ret[main_i] = new ILIDEData(display, 9, fld.Name);
								main_i++;
							}
						}
					}
					else
					{
						// lastWord still carries the first ':' of the "::" being typed, so
						// trimming colons and tabs leaves the class path. For "Outer/Inner:",
						// classPath is "Outer/Inner" and className is "Outer".
						string classPath = lastWord.Trim(new char[] { ':', '\t' });
						string className = "";
						if (classPath.IndexOf("/") == -1)
						{
							className = classPath;
						}
						else
						{
							className = classPath.Substring(0, classPath.IndexOf("/"));
						}
						// A generic argument list on the outer name is cut off, so "Gen<int32>" is
						// looked up as "Gen".
						if (className.IndexOf("<") != -1 && className.IndexOf(">") != -1)
						{
							className = className.Substring(0, className.IndexOf("<")).Trim();
						}
						Parser.Class cls = GetClass(className, IntelliSense.parser);
						if (cls != null)
						{
							// Only one nesting level is followed: the whole text after the first
							// '/' must equal a nested class name exactly. "Outer/A/B" looks for a
							// class named "A/B". No match sets cls to null, and the list stays
							// empty.
							if (classPath.IndexOf("/") != -1)
							{
								string nestedName = classPath.Substring(classPath.IndexOf("/") + 1);
								Parser.Class nested = null;
								foreach (Parser.Class sub in cls.Classes)
								{
									if (sub.Name == nestedName)
									{
										nested = sub;
										break;
									}
								}
								cls = nested;
							}
						}
						if (cls != null)
						{
							// Methods fill the first cls.Methods.Count slots and fields fill the
							// remaining ones.
							ret = new ILIDEData[cls.Fields.Count + cls.Methods.Count];
							int main_i = 0;
							foreach (Parser.Method mthd in cls.Methods)
							{
								string dispname = mthd.Name;
                                //Identifiers with invalid characters
                                if (dispname.IndexOf("<") != -1 || dispname.IndexOf(">") != -1 || dispname.IndexOf("`") != -1 || dispname.IndexOf("$") != -1 || dispname.IndexOf("-") != -1)
                                {
                                    dispname = "'" + dispname + "'";
                                }
								string curname = dispname;
								//Generic Name Fix
								if (mthd.Generics != null)
								{
									if (mthd.Generics.Count > 0)
									{
										string typeSpecs = "";
										string parameters = "";
										foreach (Parser.GenericSpec g in mthd.Generics)
										{
											typeSpecs = typeSpecs + ",TypeSpec";
											// For a single generic T, parameters is ",(T", and
											// trimming ',', '(' and ')' at both ends gives "T", so
											// dispname is "Name<T>".
											parameters = parameters + ",(" + g.Name;
										}
										dispname = dispname + "<" + parameters.Trim(new char[] { ',', '(',')' }) + ">";
										curname = curname + "<" + typeSpecs.Trim(new char[] { ',', '(', ')' }) + ">";
									}
								}
								//Method Display
								string signature = mthd.ReturnType + " " + curname + "( " + mthd.ParamSignature + " )";
								ret[main_i] = new ILIDEData(signature, 5, dispname);
								main_i++;
							}
							foreach (Parser.Field fld in cls.Fields)
							{
                                // Class fields pass the quoted name as the third argument, while
                                // the shown text keeps the raw fld.Name. The global fields above
                                // pass the raw name.
                                string name = fld.Name;
                                if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
                                {
                                    name = "'" + name + "'";
                                }
                                string display = "";
								if (fld.FieldType == Parser.FieldTypes.DataLabel)
								{
									display = fld.Type + " " + fld.Name + " at " + fld.LabelOrValue;
								}
								if (fld.FieldType == Parser.FieldTypes.Value)
								{
									display = fld.Type + " " + fld.Name + " = " + fld.LabelOrValue;
								}
								if (fld.FieldType == Parser.FieldTypes.Normal)
								{
									display = fld.Type + " " + fld.Name;
								}
								ret[main_i] = new ILIDEData(display, 9, name);
								main_i++;
							}
						}
					}
				}
				//:ext
				else
				{
					try
					{
						// Reflection names nested types with '+', so the editor's '/' separator is
						// rewritten. For "System.Environment/SpecialFolder:", this gives typeName
						// "Environment+SpecialFolder" once the trailing ':' is dropped, lastWord
						// "System", and fullName "System.Environment+SpecialFolder".
						lastWord=Regex.Replace(lastWord,"/","+");
						int dot = 0;
						string typeName = "";
						if (lastWord.IndexOf(".") != -1)
						{
							dot = lastWord.LastIndexOf(".");
							typeName = lastWord.Substring(dot + 1);
							// This drops the last character of the type name; the ']' branch shows
							// that the typed character is not yet in the text. For example,
							// "System.String:" gives typeName = "String" and lastWord = "System".
							typeName=typeName.Substring(0, typeName.Length - 1);
							lastWord = lastWord.Substring(0, dot);
						}
						else
						{
							// With no dot there is no namespace part. lastWord becomes null so fullName is
							// just the type name.
							typeName = lastWord.Substring(0, lastWord.Length - 1);
							lastWord = null;
						}
						// Quotes are removed at the ends and inside the name, so a quoted 'List`1'
						// becomes List`1 before the lookup.
						typeName = typeName.Trim(new char[] { '\'' });
						typeName = typeName.Replace("'", "");
						Assembly assembly;
						if (fromReference)
						{
							assembly = Assembly.LoadFrom(assemblyName);
						}
						else
						{
							assembly = Assembly.LoadWithPartialName(assemblyName);
						}
						Module[] modules = assembly.GetModules();
						foreach (Module m in modules)
						{
							// accessors collects accessor names, and method names containing a dot, so
							// that GetMethods does not list them a second time. The match is by
							// name, so an ordinary overload that shares an accessor's name is
							// dropped from both the count and the fill.
							ArrayList accessors = new ArrayList();
							string fullName = "";
							// fullName is the full reflection name, namespace plus type, that
							// Module.GetType needs.
							if (lastWord != null)
							{
								fullName = lastWord + "." + typeName;
							}
							else
							{
								fullName = typeName;
							}
							// If the type is not found, type is null and the next line throws.
							// The outer catch then ends the whole member listing with whatever ret
							// held.
							Type type = m.GetType(fullName);
							// Public and non-public, static and instance members are all
							// requested; without Instance or Static in the flags, reflection
							// returns no members. DeclaredOnly is not set, so inherited members
							// that reflection exposes are included too.
							BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
							long count = 0;
							// count is a long so that LongLength values can be added directly; the
							// array creation below accepts a long size.
							count=count+type.GetConstructors(flags).LongLength;
							foreach (EventInfo ei in type.GetEvents(flags))
							{
								if (ei.GetAddMethod() != null)
								{
									accessors.Add(ei.GetAddMethod().Name);
									count++;
								}
								if (ei.GetRaiseMethod() != null)
								{
									accessors.Add(ei.GetRaiseMethod().Name);
									count++;
								}
								if (ei.GetRemoveMethod() != null)
								{
									accessors.Add(ei.GetRemoveMethod().Name);
									count++;
								}
							}
							count = count + type.GetFields(flags).LongLength;
							foreach (PropertyInfo pi in type.GetProperties(flags))
							{
								if (pi.GetGetMethod() != null)
								{
									accessors.Add(pi.GetGetMethod().Name);
									count++;
								}
								if (pi.GetSetMethod() != null)
								{
									accessors.Add(pi.GetSetMethod().Name);
									count++;
								}
							}
							foreach (MethodInfo mi in type.GetMethods(flags))
							{
								// Method names that contain a dot are added to accessors before the
								// lookup, so they are neither counted nor listed later.
								if (mi.Name.IndexOf(".") != -1)
								{
									accessors.Add(mi.Name);
								}
								int index = accessors.IndexOf(mi.Name);
								if (index <= -1)
								{
									count++;
								}
							}
							// The size must equal the count built above it: constructors, plus the
							// event and property accessors that exist, plus fields, plus only the
							// methods whose names are not in accessors. The fill loops below must apply
							// exactly the same filters, or slots stay null or the index runs past
							// the end.
							ret = new ILIDEData[count];
							int slot = 0;
							// Constructors come first and use 5, like methods.
							// MethodInform(ConstructorInfo) gives text such as ".ctor( string )".
							foreach (ConstructorInfo ci in type.GetConstructors(flags))
							{
								string name = ci.Name;
								string display = MethodInform(ci);
								ret[slot] = new ILIDEData(display, 5, name);
								slot++;
							}
							// Event accessors follow with 3, in add, raise, remove order, as
							// counted. Each accessor has its own try, so when MethodInform throws,
							// that entry is skipped without moving slot and the counted slot stays
							// unfilled.
							foreach (EventInfo ei in type.GetEvents(flags))
							{
                                try
                                {
                                    if (ei.GetAddMethod() != null)
                                    {
                                        string name = ei.GetAddMethod().Name;
                                        string display = MethodInform(ei.GetAddMethod());
                                        ret[slot] = new ILIDEData(display, 3, name);
                                        slot++;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (ei.GetRaiseMethod() != null)
                                    {
                                        string name = ei.GetRaiseMethod().Name;
                                        string display = MethodInform(ei.GetRaiseMethod());
                                        ret[slot] = new ILIDEData(display, 3, name);
                                        slot++;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (ei.GetRemoveMethod() != null)
                                    {
                                        string name = ei.GetRemoveMethod().Name;
                                        string display = MethodInform(ei.GetRemoveMethod());
                                        ret[slot] = new ILIDEData(display, 3, name);
                                        slot++;
                                    }
                                }
                                catch { }
							}
							// Fields use 9. The shown text pairs GetNameForType with the raw
							// fi.Name, for example "int32 Count", and literals get their constant
							// added.
							foreach (FieldInfo fi in type.GetFields(flags))
							{
                                string name = fi.Name;
                                if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
                                {
                                    name = "'" + name + "'";
                                }
								string display = GetNameForType(fi.FieldType) + " " + fi.Name;
								if (fi.IsLiteral)
								{
									if (type.IsEnum && fi.Name != "value__")
									{
										// For an enum member, the constant is read through a
										// created instance of the enum and formatted with
										// Enum.Format's "x" format, which pads to the width of the
										// underlying type. A member with value 5 in an int32-based
										// enum shows as "= 0x00000005".
										Enum value = (Enum)assembly.CreateInstance(type.FullName);
										value = (Enum)fi.GetValue(value);
										display = display + " = 0x" + Enum.Format(type, value,"x");
									}
									else if (fi.FieldType.Name == "String")
									{
										// String constants are wrapped in double quotes.
										// GetValue(null) works here because literal fields are
										// static.
										display = display + " = \"" + fi.GetValue(null) + "\"";
									}
									else
									{
										display = display + " = " + fi.GetValue(null);
									}
								}
								ret[slot] = new ILIDEData(display, 9, name);
								slot++;
							}
							// Property accessors come after the fields with 7, getter before
							// setter, each in its own try as with events.
							foreach (PropertyInfo pi in type.GetProperties(flags))
							{
                                try
                                {
                                    if (pi.GetGetMethod() != null)
                                    {
                                        string name = pi.GetGetMethod().Name;
                                        string display = MethodInform(pi.GetGetMethod());
                                        ret[slot] = new ILIDEData(display, 7, name);
                                        slot++;
                                    }
                                }
                                catch { }
                                try
                                {
                                    if (pi.GetSetMethod() != null)
                                    {
                                        string name = pi.GetSetMethod().Name;
                                        string display = MethodInform(pi.GetSetMethod());
                                        ret[slot] = new ILIDEData(display, 7, name);
                                        slot++;
                                    }
                                }
                                catch { }
                            }
							// The remaining methods are listed with 5 only when their name is not
							// in accessors. The quoted name goes in the third argument, and
							// MethodInform's text, built from the raw name, goes in the first.
							foreach (MethodInfo mi in type.GetMethods(flags))
							{
								int i = accessors.IndexOf(mi.Name);
								if (i <= -1)
								{
                                    string name = mi.Name;
                                    if (name.IndexOf("<") != -1 || name.IndexOf(">") != -1 || name.IndexOf("`") != -1 || name.IndexOf("$") != -1 || name.IndexOf("-") != -1)
                                    {
                                        name = "'" + name + "'";
                                    }
									string display = MethodInform(mi);
									ret[slot] = new ILIDEData(display, 5, name);
									slot++;
								}
							}
						}
					}
					catch { }
				}
			}
		}
		catch { }
		// When the last slot is empty, for instance because a counted entry was not written, a
		// copy without that one slot is returned. An empty ret makes ret[-1] throw, and the catch
		// returns a new empty array. Only a single trailing null is removed; a null earlier in the
		// array is returned as it is.
		try
		{
			if (ret[ret.LongLength - 1] == null)
			{

				ILIDEData[] trimmed = new ILIDEData[ret.LongLength - 1];
				for (int i = 0; i < ret.LongLength - 1; i++)
				{
					trimmed[i] = ret[i];
				}
				return trimmed;
			}
			else
			{
				return ret;
			}
		}
		catch
		{
			return new ILIDEData[0];
		}
	}
	/// <summary>
	/// Returns the same ImageList instance that was given to the constructor.
	/// </summary>
	public ImageList ImageList
	{
		get { return _ig; }
	}
	/// <summary>
	/// Resolves a dotted path such as "A.B.C": A is looked up among p's top-level Namespaces, then
	/// each later segment among the current node's Namespaces. It returns null when p is null or
	/// any segment has no match, and the first exact-name match wins at every level. A single
	/// segment returns early with the same result the loop would give.
	/// </summary>
	public Parser.Namespace GetNamespace(string path, Parser.Global p)
	{
		if (p == null)
		{
			return null;
		}
		// current is typed as Parser.Container so that the loop can read Namespaces on it. Only
		// objects taken from Parser.Namespace foreach loops are assigned to it, so the final casts
		// hold.
		Parser.Container current = null;
		string[] segments = path.Split(new char[] { '.' });
		foreach(Parser.Namespace child in p.Namespaces)
		{
			if (child.Name == segments[0])
			{
				current = child;
				break;
			}
		}
		if (current == null)
		{
			return null;
		}
        if (segments.Length == 1)
        {
            return (Parser.Namespace)current;
        }
        for (int i = 1; i < segments.Length; i++)
        {
            Parser.Container next = null;
            foreach (Parser.Namespace child in current.Namespaces)
            {
                if (child.Name == segments[i])
                {
                    next = child;
                    break;
                }
            }
            if (next == null)
            {
                return null;
            }
            current = next;
        }
		return (Parser.Namespace)current;
	}
        /// <summary>
        /// Finds a class by name. A plain name is searched among p's global Classes; a dotted name
        /// is searched among the Classes of the namespace named by everything before the last dot.
        /// For "Ns.Inner.Widget", namespace "Ns.Inner" is resolved and "Widget" is matched. Nested
        /// classes are not searched, and the first match wins.
        /// </summary>
        public Parser.Class GetClass(string path, Parser.Global p)
        {
            if (p == null)
            {
                return null;
            }
            if (path.IndexOf(".") == -1)
            {
            foreach (Parser.Class candidate in p.Classes)
            {
                    if (candidate.Name == path)
                    {
                        return candidate;
                    }
            }
            }
            else
            {
                // When GetNamespace returns null, reading parent.Classes throws
                // NullReferenceException. The callers here run inside GenerateCompletionData's
                // try, whose catch leaves the list empty.
                string namespacePath = path.Substring(0, path.LastIndexOf("."));
                Parser.Namespace parent = GetNamespace(namespacePath, p);
                foreach (Parser.Class candidate in parent.Classes)
                {
                    if (candidate.Name == path.Substring(path.LastIndexOf(".") + 1))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }
		/// <summary>
		/// Builds an IL-style signature: the return type, the name, and the parameter types without
		/// parameter names. For a method returning Int32 with String and Boolean parameters, the
		/// text grows from "int32 Foo(" to "int32 Foo( string", then ", bool" is added and " )"
		/// closes it: "int32 Foo( string, bool )". A method without parameters gives "int32 Foo(
		/// )".
		/// </summary>
		public string MethodInform(MethodInfo mi)
		{
			string signature = GetNameForType(mi.ReturnType) + " ";
			signature = signature + mi.Name + "(";
			ParameterInfo[] parameters = mi.GetParameters();
			int index = 0;
			foreach(ParameterInfo parameter in parameters)
			{
				if (index != 0)
				{
					signature = signature + ",";
				}
				signature = signature + " " + GetNameForType(parameter.ParameterType);
				index++;
			}
			signature = signature + " )";
			return signature;
		}
		/// <summary>
		/// Maps a reflected type to IL type text. The built-in types listed below get their IL
		/// keyword, a generic parameter gets !T or !!T, and any other type gets "valuetype" or
		/// "class" plus its assembly's simple name in brackets and its full name. An array type
		/// gets "[]" after its element's text.
		/// </summary>
		public string GetNameForType(Type Type)
		{
			// A generic parameter, or a type built on one, has no full name.
			string fullName = Type.FullName ?? Type.Name;
			string name;
			// Trailing '[' and ']' are trimmed, so "System.Int32[]" meets the "System.Int32" case
			// and comes back as "int32[]" after the IsArray step.
			name = fullName.TrimEnd(new char[] {'[',']'});
			switch (name)
			{
				case "System.Void":
					name = "void";
					break;
				case "System.Boolean":
					name = "bool";
					break;
				case "System.Char":
					name = "char";
					break;
				case "System.SByte":
					name = "int8";
					break;
				case "System.Byte":
					name = "unsigned int8";
					break;
				case "System.Int16":
					name = "int16";
					break;
				case "System.UInt16":
					name = "unsigned int16";
					break;
				case "System.Int32":
					name = "int32";
					break;
				case "System.UInt32":
					name = "unsigned int32";
					break;
				case "System.Int64":
					name = "int64";
					break;
				case "System.UInt64":
					name = "unsigned int64";
					break;
				case "System.Single":
					name = "float32";
					break;
				case "System.Double":
					name = "float64";
					break;
				case "System.TypedReference":
					name = "typedref";
					break;
				case "System.IntPtr":
					name = "native int";
					break;
				case "System.UIntPtr":
					name = "unsigned native int";
					break;
				case "System.Object":
					name = "object";
					break;
				case "System.String":
					name = "string";
					break;
				case "System.Currency":
					name = "currency";
					break;
				default:
					// An array is named by its element type, which gets "[]" back at the end.
					Type element = Type.IsArray ? Type.GetElementType() : Type;
					if (element.IsGenericParameter)
					{
						// A type parameter is written "!T", a method's type parameter "!!T".
						name = (element.DeclaringMethod != null ? "!!" : "!") + element.Name;
					}
					else if (element.IsValueType == true)
					{
						// For a struct Ns.Point in an assembly named Geo, this gives "valuetype
						// [Geo]Ns.Point"; a class Ns.Shape there would give "class [Geo]Ns.Shape".
						name = "valuetype " + "[" + element.Assembly.GetName().Name + "]" + (element.FullName ?? element.Name);
					}
					else
					{
						name = "class " + "[" + element.Assembly.GetName().Name + "]" + (element.FullName ?? element.Name);
					}
					break;
			}
			if (Type.IsArray == true)
			{
				return name + "[]";
			}
			return name;
		}
		/// <summary>
		/// Same parameter-list format as the MethodInfo overload but with no return type, so a
		/// constructor taking a string gives ".ctor( string )" and one with no parameters gives
		/// ".ctor( )".
		/// </summary>
		public string MethodInform(ConstructorInfo mi)
		{
			string signature = mi.Name + "(";
			ParameterInfo[] parameters = mi.GetParameters();
			int index = 0;
			foreach (ParameterInfo parameter in parameters)
			{
				if (index != 0)
				{
					signature = signature + ",";
				}
				signature = signature + " " + GetNameForType(parameter.ParameterType);
				index++;
			}
			signature = signature + " )";
			return signature;
		}

}

/*
 * Turns an HTML page into a TVML script for six characters named A to F. conv takes the title from
 * the title tag and each post from a dd-to-dt block. It returns "ERROR" when fewer than five
 * blocks are found. Otherwise it joins makeinit's intro, makeTitle's banner and one talk command
 * per cleaned br-terminated line. Speakers are drawn at random per post so that consecutive posts
 * never share one. tvmlText makes text fit inside a quoted TVML argument.
 */
using System;
using System.Text.RegularExpressions;

namespace DLLArc
{
	public class Arc
	{
		public Arc()
		{

		}

		public string conv(string txt)
		{


			string title;
			string[] flowtext;

			string mokuevent = string.Empty;

			int mokusouNum=0;

			// <title>タイトル・スレ数表示部分を抽出
			Match match = Regex.Match(txt, @"<title>(.*?)</title>",RegexOptions.Singleline | RegexOptions.IgnoreCase);
			// With no title tag the failed match gives an empty Groups[1].Value, so the title is
			// empty rather than null.
			title= tvmlText(match.Groups[1].Value);


			// Each match runs from a dd tag to the next dt tag, so a block with no dt after it is
			// not captured.
			MatchCollection mc = Regex.Matches(txt, @"<dd>(.*?)<dt>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			//GET MokuRes titles

			flowtext = new string[1000];
			int mcount=0;
			foreach (Match m in mc)
			{
				flowtext[mcount] = m.Groups[1].Value;
				mcount = mcount + 1;
				// mcount is incremented before the check, so the loop breaks after the 801st
				// block; at most 801 of the 1000 slots are filled.
				if (mcount > 800)
				{ break; }
			}
			//プレイリストのcountではタブ・空行がなぜか別テキストで数に入れられていた
			//<dd>タイトル部分なので、レス数+1、、、　でいいけど、、
			//しかしなぜかレスの部分に空行が入ることがあるので、、、実数が出せない

			mokusouNum = mcount;


			//! <有効なスレか？>
			if (mokusouNum < 5)
			{
				// The caller gets the plain string ERROR, not a script.
				return "ERROR";
			}

			Random ran = new Random();

			string flowtextsum = string.Empty;
			// Since controlChar starts at A, the first post is always spoken by one of B to F.
			string controlChar = "A";
			int controlNum = 0;

			//! < 話中の割り振り開始
			//! <配列の0は板スレタイ>

			if (mokusouNum > 2)
			{ 

				// Starting at 1 skips flowtext[0]; every line of one block keeps the same speaker.
				for (int i = 1; i < mokusouNum; i++)
				{
					// Next(5) gives 0 to 4, and each branch maps those onto the five letters other
					// than the current one, so every post changes speaker with equal odds; e.g.
					// current C with 2 gives D.
					controlNum = ran.Next(5);

					if (controlChar == "A")
					{
						if (controlNum == 0)
						{
							controlChar = "B";
						}
						else if (controlNum == 1)
						{
							controlChar = "C";
						}
						else if (controlNum == 2)
						{
							controlChar = "D";
						}
						else if (controlNum == 3)
						{
							controlChar = "E";
						}
						else
						{
							controlChar = "F";
						}
					}
					else if (controlChar == "B")
					{
						if (controlNum == 0)
						{
							controlChar = "A";
						}
						else if (controlNum == 1)
						{
							controlChar = "C";
						}
						else if (controlNum == 2)
						{
							controlChar = "D";
						}
						else if (controlNum == 3)
						{
							controlChar = "E";
						}
						else
						{
							controlChar = "F";
						}

					}
					else if (controlChar == "C")
					{
						if (controlNum == 0)
						{
							controlChar = "A";
						}
						else if (controlNum == 1)
						{
							controlChar = "B";
						}
						else if (controlNum == 2)
						{
							controlChar = "D";
						}
						else if (controlNum == 3)
						{
							controlChar = "E";
						}
						else
						{
							controlChar = "F";
						}
					}
					else if (controlChar == "D")
					{
						if (controlNum == 0)
						{
							controlChar = "A";
						}
						else if (controlNum == 1)
						{
							controlChar = "B";
						}
						else if (controlNum == 2)
						{
							controlChar = "C";
						}
						else if (controlNum == 3)
						{
							controlChar = "E";
						}
						else
						{
							controlChar = "F";
						}

					}
					else if (controlChar == "E")
					{
						if (controlNum == 0)
						{
							controlChar = "A";
						}
						else if (controlNum == 1)
						{
							controlChar = "B";
						}
						else if (controlNum == 2)
						{
							controlChar = "C";
						}
						else if (controlNum == 3)
						{
							controlChar = "D";
						}
						else
						{
							controlChar = "F";
						}

					}
					else
					{
						if (controlNum == 0)
						{
							controlChar = "A";
						}
						else if (controlNum == 1)
						{
							controlChar = "B";
						}
						else if (controlNum == 2)
						{
							controlChar = "C";
						}
						else if (controlNum == 3)
						{
							controlChar = "D";
						}
						else
						{
							controlChar = "E";
						}

					}

					//正規表現オブジェクト
					string text = flowtext[i];
					// Newlines go first so that line breaks come only from br tags, and so the
					// non-Singleline anchor pattern below can match a link that spanned lines.
					Regex rep = new Regex(@"\n");

					// 置換え
					text = rep.Replace(text, string.Empty);

					rep = new Regex(@"\r");
					text = rep.Replace(text, string.Empty);

					rep = new Regex(@"^(\s+)");
					text = rep.Replace(text, string.Empty);

					rep = new Regex(@"<a.+?\/a>");
					text = rep.Replace(text, string.Empty);

					rep = new Regex(@"<img.+?>");
					text = rep.Replace(text, string.Empty);

					//正規表現オブジェクト
					MatchCollection lines = Regex.Matches(text, @"(.*?)<br>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
					foreach (Match m in lines)
					{
						string line = m.Groups[1].Value;

						rep = new Regex(@"\n");

						// 置換え
						line = rep.Replace(line, string.Empty);

						rep = new Regex(@"\r");
						line = rep.Replace(line, string.Empty);

						rep = new Regex(@"^(\s+)");
						line = rep.Replace(line, string.Empty);

						rep = new Regex(@"<a.+?\/a>");
						line = rep.Replace(line, string.Empty);

						rep = new Regex(@"<img.+?>");
						line = rep.Replace(line, string.Empty);

						// Lines left empty by the cleanup add nothing.
						if (line != string.Empty)
						{
							if (!isAsciiArt(line))
							{
								// <subtitle>サブタイトル部分を抽出して、無力化>
								match = Regex.Match(line, @"<subtitle>(.*?)</subtitle>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

								// A subtitle element becomes the caption argument and is cut from
								// the spoken text; e.g. hi<subtitle>x</subtitle> gives text="hi",
								// caption="x".
								if (match.Success)
								{
									string subtitle = match.Groups[1].Value;

									rep = new Regex(@"<subtitle>(.*?)</subtitle>");
									line = rep.Replace(line, string.Empty);

									flowtextsum = flowtextsum + "character: talk(name=" + controlChar + ", text=\"" + tvmlText(line) + "\", caption=\""+ tvmlText(subtitle) +"\")" + "\n";
								}
								else
								{
									flowtextsum = flowtextsum + "character: talk(name=" + controlChar + ", text=\"" + tvmlText(line) + "\")" + "\n";
								}
							}
							else
							{
								flowtextsum = flowtextsum + "ASCIIART: " + line + "\n";
							}
						}
					}
				}
			}
			// Order in the result is intro, then title banner, then dialogue.
			mokuevent = makeinit(title);
			mokuevent = mokuevent + makeTitle(title);
			mokuevent = mokuevent + flowtextsum;

			return mokuevent;

		}

		//! <TVMLの"～"に入れる文字列: "は全角の＂に、改行(行の区切り)は取る>
		private string tvmlText(string text){
			// Each command must stay on one line and keep its quotes balanced; e.g. say "hi"
			// becomes say ＂hi＂.
			return text.Replace("\"", "＂").Replace("\n", string.Empty);
		}

		private bool isAsciiArt(string text){
			return false;
		}

		/// <summary>
		/// Builds drawing Lcap with child text LcapT showing article in a red font, opens it at
		/// x=-73% and moves it to x=-20% over 0.5s. article is inserted as given; conv passes a
		/// title already through tvmlText.
		/// </summary>
		private string makeTitle(string article){

			string str = string.Empty;

			string namex = "Lcap";
			str = str + "drawing:openbase(name=" + namex
				+ ", layer=100" + ", x=-73%, y=42%, height=10%, width=60%)" + "\n";


			str = str + "drawing: settext(name=" + namex +"T"+ ", parent=" + namex
				+ ", overtext=flowreturn, align=topleft, halftone=80%, basecolor=ffff00, text="
				+ "\"" + "<font r='0.7' g='0.0' b='0.0' size='60%'>" + article + "</font>" + "\"" + ")" + "\n";


			str = str + "drawing:display(name=" + namex + ", switch=on)" + "\n";

			str = str + "drawing:move(name=" + namex
				+ ", x=-20%, y=42%, speed=0.5s)" + "\n";

			return str;

		}

		/// <summary>
		/// Deletes any Lcap drawing left from a prior run, since makeTitle recreates it. Holds the
		/// camera on CamAF with gestures off and all six characters facing the camera. Then A
		/// introduces suretai and all six say it together: A to E use wait=no and F uses wait=yes,
		/// so the script waits on F. Finally it turns gestures and camera switching back on.
		/// </summary>
		private string makeinit(string suretai){

			string str = string.Empty;

			//! <camera initialaize>

			str = str + "drawing:delete(name=Lcap)" + "\n";
			str = str + "camera:autoswitching(switch=off)" + "\n";
			str = str + "camera: switch(name=CamAF)" + "\n";
			str = str + "character: autogesture(name=A, switch=off)" + "\n";
			str = str + "character: autogesture(name=B, switch=off)" + "\n";
			str = str + "character: autogesture(name=C, switch=off)" + "\n";
			str = str + "character: autogesture(name=D, switch=off)" + "\n";
			str = str + "character: autogesture(name=E, switch=off)" + "\n";
			str = str + "character: autogesture(name=F, switch=off)" + "\n";
			str = str + "character: look(name=A, target=camera, wait=no)" + "\n";
			str = str + "character: look(name=B, target=camera, wait=no)" + "\n";
			str = str + "character: look(name=C, target=camera, wait=no)" + "\n";
			str = str + "character: look(name=D, target=camera, wait=no)" + "\n";
			str = str + "character: look(name=E, target=camera, wait=no)" + "\n";
			str = str + "character: look(name=F, target=camera, wait=no)" + "\n";

			str = str + "wait(time=1)" + "\n";

			str = str + "character: talk(name=A, text=\"スレタイは\")" + "\n";
			str = str + "wait(time=1)" + "\n";
			str = str + "character: talk(name=A, text=\"" +suretai+ "\", wait=no)" + "\n";
			str = str + "character: talk(name=B, text=\"" +suretai+ "\", wait=no)" + "\n";
			str = str + "character: talk(name=C, text=\"" +suretai+ "\", wait=no)" + "\n";
			str = str + "character: talk(name=D, text=\"" +suretai+ "\", wait=no)" + "\n";
			str = str + "character: talk(name=E, text=\"" +suretai+ "\", wait=no)" + "\n";
			str = str + "character: talk(name=F, text=\"" +suretai+ "\", wait=yes)" + "\n";
			str = str + "wait(time=1)" + "\n";
			str = str + "character: talk(name=A, text=\"です\")" + "\n";
			str = str + "wait(time=1)" + "\n";
			//! </initialize end>
			str = str + "character: autogesture(name=A, switch=on)" + "\n";
			str = str + "character: autogesture(name=B, switch=on)" + "\n";
			str = str + "character: autogesture(name=C, switch=on)" + "\n";
			str = str + "character: autogesture(name=D, switch=on)" + "\n";
			str = str + "character: autogesture(name=E, switch=on)" + "\n";
			str = str + "character: autogesture(name=F, switch=on)" + "\n";
			str = str + "camera:autoswitching(switch=on)" + "\n";

			str = str + "//! ==========================initializeEnd" + "\n";

			return str;

		}
	}
}

/*
 * Keeps a text-edit buffer as an HTML string and maps between positions in its visible text and
 * offsets in that markup. Every edit, whether an insert, delete, newline, font change or style
 * change, rewrites the string and passes it through SetHtml, which normalizes tags and blanks and
 * drops the cached text length. Edits first turn a text position into a markup offset by walking
 * the entries from enumHTMLPos. In those entries plain text counts per character, entities and
 * closing p, br and var tokens count as one, and other tags count zero. Style edits rebuild the
 * whole string token by token with small state machines that open, close or merge tags around the
 * range. Parse replays the markup to a ParserInterface as blocks, text runs, fixed fields and font
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls {
	/// <summary>
	/// Instances come only from Create, because the constructor is private.
	/// </summary>
	public class TexteditBufferHtmlTagSoup : TexteditBuffer {
		
		/// <summary>
		/// Matches runs of two or more spaces, carriage returns, line feeds or tabs; under
		/// IgnorePatternWhitespace a bare space in the pattern would be ignored, so the space is
		/// escaped.
		/// </summary>
		static readonly Regex g_findWhitespace = new Regex(@"[\ \r\n\t]{2,}", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
		/// <summary>
		/// Matches any run of non-breaking spaces and ordinary spaces, which CorrectTags rewrites
		/// so that runs of two or more keep non-breaking spaces.
		/// </summary>
		static readonly Regex g_findBlanks = new Regex(@"[\u00A0\ ]+", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

		string m_Html = null;
		/// <summary>
		/// -1 marks the text length as not yet counted; SetHtml sets it back to -1 after every
		/// change so GetTextLength recounts.
		/// </summary>
		int m_Length = -1;


		/// <summary>
		/// The getter returns the normalized form, which can differ from the string assigned,
		/// because the setter runs CorrectTags.
		/// </summary>
		public string Html {
			get { return m_Html; }
			set { this.SetHtml(value); }
		}

		/// <summary>
		/// Single point where the markup is replaced: it normalizes the string and invalidates the
		/// cached length, so every edit leaves both consistent.
		/// </summary>
		void SetHtml(string html) {
			html = this.CorrectTags(html);
			this.m_Html = html;
			this.m_Length = -1;
		}


		public static TexteditBuffer Create(string html) {
			return new TexteditBufferHtmlTagSoup(html);
		}


		TexteditBufferHtmlTagSoup(string html) {
			this.SetHtml(html);
		}



		/// <summary>
		/// Walks the tokens once and reports them to parserinterface between Begin and End.
		/// lastblockmode is 0 while no block is open, 1 after the fall-through form of a p or div
		/// opened one, and 2 after content or a start tag opened or reused one. A p start tag met
		/// while a block is open does not start a new block. labelcounter numbers the Text calls in
		/// order.
		/// </summary>
		public override void Parse(ParserInterface parserinterface) {
			int labelcounter = 0;
			int lastblockmode = 0;
			// Saves font size and family when a p, div or span starts. A closing p, div or span
			// pops it and restores the saved values.
			Stack<Tuple<float, string>> sizestack = new Stack<Tuple<float, string>>();
			
			// Holds only the b, i, s and u state, so it can be reapplied when a span closes.
			FontStyle fontstyle = FontStyle.Regular;
			
			parserinterface.Begin();
			foreach (TagSoupHTMLParser.Token token in TagSoupHTMLParser.TokenizerHTML(this.m_Html)) {
				if (token.IsHTMLTag) {
					switch (token.Elementname) {
						case "b":
						case "i":
						case "s":
						case "u":
							// Inline formatting opens a block if none is open, so formatted text
							// at the top level still lands inside a block.
							lastblockmode = EvtlStartBlock(parserinterface, lastblockmode);
							fontstyle = ModifyFontStyle(token, fontstyle);
							parserinterface.FontStyle = fontstyle;
							break;


						case "br":
							// An opening or self-closing br emits a line break as a text run; a
							// plain closing br emits nothing.
							if (!token.IsClosingHTMLTag || token.IsSelfClosingHTMLTag) {
								parserinterface.Text("\n", labelcounter++);
							}
							break;


						case "p":
						case "div":
							if (token.IsStartingHTMLTag) {
								lastblockmode = EvtlStartBlock(parserinterface, lastblockmode);
								InterpretStyle(parserinterface, sizestack, token);
							}
							else if (token.IsSelfClosingHTMLTag) {
								// A self-closing p or div yields an empty block of its own and
								// leaves lastblockmode and the font stack unchanged.
								parserinterface.BlockStart();
								parserinterface.BlockEnd();
							}
							else if (token.IsClosingHTMLTag) {
								// Ends the block only if one is open, then restores the size and
								// family saved by the matching start tag; with an empty stack the
								// font stays as is.
								if (lastblockmode >= 1) {
									parserinterface.BlockEnd();
								}
								lastblockmode = 0;
								if (sizestack.Any()) {
									var val = sizestack.Pop();
									parserinterface.FontSize = val.Item1;
									parserinterface.FontFamily = val.Item2;
								}
							}
							else {
								// Any other form of the tag ends a running block and starts a new
								// one marked with mode 1.
								if (lastblockmode >= 1) {
									parserinterface.BlockEnd();
								}
								parserinterface.BlockStart();
								lastblockmode = 1;
							}
							break;


						case "var":
							if (token.IsSelfClosingHTMLTag) {
								lastblockmode = EvtlStartBlock(parserinterface, lastblockmode);
								//  <var id="fieldname" text="fieldtext"/>
								IDictionary<string, string> attributes = TagSoupHTMLParser.GetAttributes(token.AttributeText);
								// The field goes out as fixed text with its text in braces, keyed
								// by the id attribute; text="Name" and id="f1" give "{Name}" for
								// both text arguments and f1 as the key.
								parserinterface.FixedText("{" + attributes["text"] + "}", "{" + attributes["text"] + "}", attributes["id"]);
							}
							break;

						case "span":
							if (token.IsStartingHTMLTag) {
								lastblockmode = EvtlStartBlock(parserinterface, lastblockmode);
								InterpretStyle(parserinterface, sizestack, token);
							}
							else if (token.IsClosingHTMLTag) {
								if (sizestack.Any()) {
									var val = sizestack.Pop();
									parserinterface.FontSize = val.Item1;
									parserinterface.FontFamily = val.Item2;
								}
								// Reapplies the b/i/s/u style, which drops any bold, italic or
								// underline that the span's style attribute ORed in.
								parserinterface.FontStyle = fontstyle;
							}
							break;

						default:
							break;
					}
				}
				else {
					// Any non-tag token opens a block if needed and goes out as the next numbered
					// text run.
					lastblockmode = EvtlStartBlock(parserinterface, lastblockmode);
					parserinterface.Text(token.Text, labelcounter++);
				}
			}

			// Closes the last block if content left one open, so each BlockStart from
			// EvtlStartBlock gets its BlockEnd.
			if (lastblockmode >= 1) {
				parserinterface.BlockEnd();
			}
			parserinterface.End();
		}

		/// <summary>
		/// The push happens even when the tag has no style attribute, which keeps one push per
		/// start tag for the pop at its closing tag. Only the attribute named style, in any case,
		/// is read. Its declarations apply in order, so for size, family and alignment a later
		/// duplicate overrides an earlier one.
		/// </summary>
		static void InterpretStyle(ParserInterface parserinterface, Stack<Tuple<float, string>> stack, TagSoupHTMLParser.Token token) {

			stack.Push(new Tuple<float, string>(parserinterface.FontSize, parserinterface.FontFamily));

			var decls = from attr in TagSoupHTMLParser.GetAttributes(token.AttributeText)
						where attr.Key.ToLower() == "style"
						from decl in TagSoupHTMLParser.GetCSS(attr.Value)
						select decl;

			foreach (KeyValuePair<string, string> cssdecl in decls) {
				switch (cssdecl.Key.ToLower()) {
					case "font-size":
						parserinterface.FontSize = (float)new RDLSize(cssdecl.Value);
						break;

					case "font-family":
						parserinterface.FontFamily = cssdecl.Value;
						break;

					case "text-align":
						// Parses the value case-insensitively as a TextAlignment name; a value
						// naming no member makes Enum.Parse throw ArgumentException.
						parserinterface.Alignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), cssdecl.Value.ToLower(), true);
						break;

					case "text-indent":
						// The hanging indent is stored in millimetres, as returned by toLength.
						parserinterface.HangingIndent = toLength(cssdecl.Value);
						break;

					case "float":
						break;

					case "font-weight":
						// Only the value bold adds Bold; any other value ORs in Regular, which is
						// zero, so a declaration can never remove bold set earlier.
						parserinterface.FontStyle |= (cssdecl.Value.ToLower() == "bold") ? FontStyle.Bold : FontStyle.Regular;
						break;

					case "font-style":
						parserinterface.FontStyle |= (cssdecl.Value.ToLower() == "italic") ? FontStyle.Italic : FontStyle.Regular;
						break;

					case "text-decoration":
						parserinterface.FontStyle |= (cssdecl.Value.ToLower() == "underline") ? FontStyle.Underline : FontStyle.Regular;
						break;

					case "padding":
						// Only the first space-separated value is used, so "2mm 4mm" sets all four
						// sides to 2 mm.
						parserinterface.Padding.All =  GetValues(cssdecl.Value)[0];

						break;
					case "padding-left":
						parserinterface.Padding.Left = GetValues(cssdecl.Value)[0];

						break;
					case "padding-top":
						parserinterface.Padding.Top = GetValues(cssdecl.Value)[0];

						break;
					case "padding-right":
						parserinterface.Padding.Right = GetValues(cssdecl.Value)[0];

						break;
					case "padding-bottom":
						parserinterface.Padding.Bottom = GetValues(cssdecl.Value)[0];

						break;

					default:
						break;
				}
			}
		}

		/// <summary>
		/// Lowercases and splits on single spaces; two adjacent spaces give an empty item, which
		/// toLength turns into 0.
		/// </summary>
		private static float[] GetValues(string vals) {
			var rows = vals.ToLower().Split(' ');
			return rows.Select(s => toLength(s)).ToArray();
		}

		/// <summary>
		/// Converts a CSS length to millimetres: the number is scaled to points by its unit, then
		/// multiplied by 25.4 and divided by 72. "1in" gives 72 pt and then 25.4 mm, "12pt" gives
		/// about 4.23 mm, and "5mm" goes to about 14.17 pt and back to 5 mm. Any other unit, such
		/// as px, is treated as points, and an unparsable number yields 0.
		/// </summary>
		static float toLength(string s) {
			s = s.Replace(" ", "");
			// Collects the leading digits and punctuation, so "12.5pt" yields "12.5".
			// float.TryParse uses the invariant culture, so a dot is the decimal separator.
			var str = s.TakeWhile(c => char.IsDigit(c) || char.IsPunctuation(c)).Aggregate("", (sa, c) => sa + c);
			float val;
			if (!float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out val)) {
				return 0f;
			}
			var unit = s.Right(2).ToLowerInvariant();
			switch (unit) {
				case "pt":
					val *= 1f;
					break;
				case "in":
					val *= 72f;
					break;
				case "mm":
					val *= 72 / 25.4f;
					break;
			}

			return val * 25.4f / 72f;
		}

		/// <summary>
		/// Opens a block only in state 0; either way it returns 2, and callers store that back in
		/// lastblockmode to mark the block as open.
		/// </summary>
		static int EvtlStartBlock(ParserInterface parserinterface, int blockstate) {
			if (blockstate == 0) {
				parserinterface.BlockStart();
			}
			blockstate = 2;
			return blockstate;
		}

		/// <summary>
		/// Inserts raw opening and closing tags named by p at text positions; the closing position
		/// is mapped against markup that already holds the opening tag.
		/// </summary>
		void InsertTag(int left, int length, char p) {
			this.InsertText(left, "<" + p + ">", false);
			this.InsertText(left + 1 + length, "</" + p + ">", false);
		}


		/// <summary>
		/// Replaces font with a new Font built from it, with the style changed by ModifyFontStyle.
		/// </summary>
		static void CreateFont(ref Font font, TagSoupHTMLParser.Token token) {
			Font helper = new Font(font, ModifyFontStyle(token, font.Style));
			font = helper;
		}


		/// <summary>
		/// Builds a mask from the token's Text: b, i, s and u map to Bold, Italic, Strikeout and
		/// Underline, and anything else maps to Regular. A closing tag clears the mask bits and any
		/// other token sets them. Bold|Italic with a closing i gives Bold, and a token matching no
		/// letter leaves the style unchanged.
		/// </summary>
		static FontStyle ModifyFontStyle(TagSoupHTMLParser.Token token, FontStyle fontstyle) {
			FontStyle helper = FontStyle.Regular;
			helper |= (token.Text == "b" ? FontStyle.Bold : FontStyle.Regular);
			helper |= (token.Text == "i" ? FontStyle.Italic : FontStyle.Regular);
			helper |= (token.Text == "s" ? FontStyle.Strikeout : FontStyle.Regular);
			helper |= (token.Text == "u" ? FontStyle.Underline : FontStyle.Regular);
			if (token.IsClosingHTMLTag) {
				fontstyle &= ~helper;
			}
			else {
				fontstyle |= helper;
			}

			return fontstyle;
		}

		
		/// <summary>
		/// Counts the characters of GetPureTextFrom(0) once and keeps the count until the next
		/// SetHtml.
		/// </summary>
		public override int GetTextLength() {
			if (this.m_Length < 0) {
				char[] chars2 = this.GetPureTextFrom(0).ToArray();
				int helper = chars2.Length;
				this.m_Length = helper;
			}
			return this.m_Length;
		}


		/// <summary>
		/// Pairs one token with its range in the visible text and in the markup. htmlpos and
		/// textendepos are end offsets just past the token; the start offsets are found by
		/// subtracting the token's markup length or its text length.
		/// </summary>
		struct HTMLPos {
			public int htmlstartpos {
				// Reads token, so it needs an entry whose token is not null.
				get { return htmlpos - token.HTMLTagLen; }
			}
			public int textstartpos { get { return textendepos - textlen; } }
			public int textendepos { get; set; }
			public int textlen { get; set; }
			public int htmlpos { get; set; }
			public TagSoupHTMLParser.Token token { get; set; }
		}


		/// <summary>
		/// Yields one entry per token in order, then a final entry with a null token that holds the
		/// total text and markup lengths. For "ab&lt;/p&gt;c" the text ranges are 0-2, 2-3 and 3-4,
		/// and the final entry sits at 4.
		/// </summary>
		IEnumerable<HTMLPos> enumHTMLPos() {
			int varcounter = 0;
			int htmlpos = 0;

			foreach (TagSoupHTMLParser.Token token in TagSoupHTMLParser.TokenizerHTML(this.m_Html)) {
				int charpos = varcounter;
				int charcount = token.Text.Length;
				if (token.IsHTMLTag) {
					if (token.Elementname == "p" && token.IsClosingHTMLTag) {
						varcounter++;
					}
					if (token.Elementname == "br" && token.IsClosingHTMLTag) {
						varcounter++;
					}
					if (token.Elementname == "var" && token.IsClosingHTMLTag) {
						varcounter++;
					}
				}
				else if (token.IsHTMLEntity) {
					varcounter++;
				}
				else {
					varcounter += charcount;
				}
				// Adds the token's markup length, so htmlpos becomes the offset just past this
				// token.
				htmlpos += token.HTMLTagLen;

				yield return new HTMLPos() { textendepos = varcounter, textlen = varcounter - charpos, htmlpos = htmlpos, token = token };
			}

			yield return new HTMLPos() { textendepos = varcounter, htmlpos = htmlpos, token = null };
		}



		/// <summary>
		/// Maps a text position to the markup offset where an insert or cut belongs, using the
		/// first entry whose text end is at or past pos. Inside a text token the result is its
		/// markup start plus the distance into its text. For a tag or entity, (end+end)/2 is just
		/// the end: positions before the end go ahead of the token, and the end position goes after
		/// it. A text token is met before the zero-width tags after it, so in
		/// "&lt;b&gt;ab&lt;/b&gt;cd" position 2 maps to 5, inside the bold, and position 3 maps to
		/// 10.
		/// </summary>
		int GetHTMLPos(int pos) {
			int htmlpos = 0;
			var lasttoken = new HTMLPos();

			// Position 0 goes after a leading start tag such as <p>, so text typed at the very
			// beginning lands inside the first element; an empty document maps to 0.
			if (pos == 0) {
				var firstposition = enumHTMLPos().FirstOrDefault();
				if (firstposition.token != null && firstposition.token.IsStartingHTMLTag) {
					return firstposition.htmlpos;
				}
				if (firstposition.token == null) {
					return 0;
				}
			}

			foreach (HTMLPos element in this.enumHTMLPos()) {
				if (pos <= element.textendepos) {
					if (element.token.IsHTMLTag || element.token.IsHTMLEntity) {
						if (pos < (element.textendepos + element.textendepos) / 2) {
							htmlpos = element.htmlstartpos;
						}
						else {
							htmlpos = element.htmlpos;
						}
					}
					else {
						htmlpos = element.htmlstartpos + (pos - element.textstartpos);
					}

					return htmlpos;
				}
				lasttoken = element;
			}


			// The loop always ends on the final entry, whose token is null, so a position past the
			// text maps to the total markup length.
			if (lasttoken.token != null && lasttoken.token.IsClosingHTMLTag) {
				return lasttoken.htmlstartpos;
			}
			return lasttoken.htmlpos;
		}


		/// <summary>
		/// Encodes the text so characters such as &lt; and &amp; become entities and stay visible
		/// text rather than markup.
		/// </summary>
		protected override void InsertText(int pos, string text) {
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			this.InsertText(pos, text, true);
		}


		/// <summary>
		/// Inserts the text as raw markup without encoding.
		/// </summary>
		protected override void InsertTextPure(int pos, string text) {
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			this.InsertText(pos, text, false);
		}


		/// <summary>
		/// Empty or null text returns without touching the markup; otherwise SetHtml runs on the
		/// result, which normalizes it and resets the cached length.
		/// </summary>
		void InsertText(int pos, string text, bool encode) {
			if (string.IsNullOrEmpty(text)) {
				return;
			}

			if (encode) {
				text = WebUtility.HtmlEncode(text);
			}

			int htmlpos = this.GetHTMLPos(pos);
			this.SetHtml(this.m_Html.Insert(htmlpos, text));
		}


		/// <summary>
		/// A newline is stored as a br tag at the mapped offset.
		/// </summary>
		protected override void InsertNewline(int pos) {
			int htmlpos = GetHTMLPos(pos);
			SetHtml(this.m_Html.Insert(htmlpos, "<br />"));
		}


		/// <summary>
		/// Deletes text positions pos to pos+len; a negative len or int.MaxValue deletes to the
		/// end. The cut markup is replaced by only the tags it contained. For
		/// "&lt;b&gt;ab&lt;/b&gt;cd", pos 1 and len 2 cut "b&lt;/b&gt;c", keep "&lt;/b&gt;" and
		/// leave "&lt;b&gt;a&lt;/b&gt;d".
		/// </summary>
		protected override void DeleteText(int pos, int len) {
			if (len == 0) {
				return;
			}

			int start = GetHTMLPos(pos);
			if (start < 0) { start = 0; }

			int htmlpos2;
			if (len < 0 || len == int.MaxValue) {
				htmlpos2 = this.m_Html.Length;
			}
			else {
				htmlpos2 = GetHTMLPos(pos + len);
			}
			if (htmlpos2 < 0) { htmlpos2 = this.m_Html.Length; }
			// An empty or inverted markup range deletes nothing.
			if (htmlpos2 <= start) { return; }
			Guard.ArgumentMatchesCondition(htmlpos2 > start, "htmlpos2 > htmlpos1");

			string deleted = this.m_Html.SubstringS(start, htmlpos2 - start);
			string helper = string.Empty;
			foreach (TagSoupHTMLParser.Token token in TagSoupHTMLParser.TokenizerHTML(deleted)) {
				// Tags inside the deleted range are kept, which leaves formatting balanced. Only
				// br, var and closing p tags are removed, because each of those counts as a text character.
				if (token.IsHTMLTag && token.HTMLTag.StartsWith("<br") == false && token.Elementname != "var" && !(token.Elementname == "p" && token.IsClosingHTMLTag)) {
					helper += token.HTMLTag;
				}
			}

			string more = this.m_Html.Replace(start, htmlpos2 - start, helper);
			this.SetHtml(more);
		}

		/// <summary>
		/// Pairs each closing tag with the stack by popping entries until one with the same element
		/// name appears; text tokens are pushed too. Stack.Pop throws InvalidOperationException if
		/// a closing tag finds the stack empty.
		/// </summary>
		string CorrectTags1(string h) {
			StringBuilder sb = new StringBuilder();
			Stack<TagSoupHTMLParser.Token> stack = new Stack<TagSoupHTMLParser.Token>();
			bool logerror;

			foreach (TagSoupHTMLParser.Token token in TagSoupHTMLParser.TokenizerHTML(h)) {
				if (token.IsClosingHTMLTag) {
					logerror = false;
					var helper = stack.Pop();
					while (helper.Elementname != token.Elementname) {
						logerror = true;
						helper = stack.Pop();
					}
					if (logerror) {
						sb.Append(token.HTMLTag);
					}
					else {
						sb.Remove(sb.Length - token.HTMLTagLen, token.HTMLTagLen);
					}
				}
				else if (token.IsHTMLTag) {
					sb.Append(token.HTMLTag);
					stack.Push(token);
				}
				else {
					sb.Append(token.Text);
					stack.Push(token);
				}
			}

			return sb.ToString();
		}



		/// <summary>
		/// Normalizes the markup on every SetHtml. A closing tag right after a start tag of the
		/// same element removes both, so "&lt;b&gt;&lt;/b&gt;" disappears while an empty
		/// "&lt;p&gt;&lt;/p&gt;" is kept. Entities are copied as written. In text a lone space or
		/// non-breaking space becomes a space, longer runs alternate non-breaking space and space
		/// at the same length, and tabs become spaces.
		/// </summary>
		string CorrectTags(string h) {
			StringBuilder sb = new StringBuilder();
			TagSoupHTMLParser.Token lasttoken = null;

			foreach (TagSoupHTMLParser.Token token in TagSoupHTMLParser.TokenizerHTML(h)) {
				if (token.IsClosingHTMLTag) {
					// Only adjacency counts, because lasttoken is the previous token of any kind.
					// Removing "<i></i>" from "<b><i></i></b>" keeps "</b>", and "<b></b>" stays
					// until the next call.
					bool logerror = lasttoken != null && lasttoken.IsStartingHTMLTag && token.Elementname == lasttoken.Elementname && token.Elementname != "p";
					if (!logerror) {
						sb.Append(token.HTMLTag);
					}
					else {
						sb.Remove(sb.Length - lasttoken.HTMLTagLen, lasttoken.HTMLTagLen);
					}
				}
				else if (token.IsHTMLTag) {
					sb.Append(token.HTMLTag);
				}
				else if (token.IsHTMLEntity) {
					sb.Append(token.HTMLTag);
				}
				else {
					// A run of 3 repeats non-breaking space plus space twice and keeps 3
					// characters: non-breaking, space, non-breaking. A run of 4 repeats it three
					// times and keeps 4.
					string tokenstr = g_findBlanks.Replace(token.Text, me => me.Length == 1 ? " " : Enumerable.Repeat("\u00A0 ", me.Length / 2 + 1).Aggregate("", (a, s) => a + s).Substring(0, me.Length));
					sb.Append(tokenstr.Replace('\t', ' '));
				}

				lasttoken = token;
			}

			return sb.ToString();
		}


		/// <summary>
		/// Applies a property to text positions left to left+length. For the four flag properties,
		/// a val that does not parse as true removes the style. The range is clipped to the text
		/// length: left 5 and length 10 over 8 characters give length 3, and a left at or past the
		/// end changes nothing. Flag names map to their first letter, so strike becomes s; other
		/// properties are ignored.
		/// </summary>
		public override void SetStyle(int left, int length, string prop, string val) {
			if (length == 0 || string.IsNullOrWhiteSpace(prop)) { return; }
			if (val == null) {
				val = string.Empty;
			}

			bool boolval;
			bool.TryParse(val, out boolval);

			if (left + length > this.GetTextLength()) {
				length = this.GetTextLength() - left;
			}
			if (length <= 0) {
				return;
			}

			switch (prop.ToLower()) {
				case "bold":
				case "underline":
				case "italic":
				case "strike":
					if (boolval) {
						this.AddStyle(left, length, prop.ToLower().SubstringS(0, 1));
					}
					else {
						this.RemoveStyle(left, length, prop.ToLower().SubstringS(0, 1));
					}
					break;

				case "font-family":
					this.SetFont(left, length, "font-family:" + val);
					break;

				case "font-size":
					this.SetFont(left, length, "font-size:" + val);
					break;


				default:
					break;
			}
		}


		/// <summary>
		/// Rebuilds the markup token by token, wrapping the range in a span whose style holds the
		/// given declaration. b1 marks the token holding left, and b2 the token holding right,
		/// where an end exactly at right counts. State 0 searches: a span starting exactly at left
		/// moves to 2, and a span starting elsewhere moves to 4. A range inside one token is
		/// wrapped at once; otherwise a span opens at left (state 1) and closes in the token
		/// holding right. State 99 copies the rest unchanged.
		/// </summary>
		void SetFont(int left, int length, string fontstyle) {
			int state = 0;
			string newhtml = string.Empty;
			string helper = string.Empty;
			foreach (HTMLPos htmlpos in enumHTMLPos()) {
				if (htmlpos.token != null) {
					string tok = htmlpos.token.HTMLTag;
					int right = left + length;
					var b1 = htmlpos.textstartpos <= left && left < htmlpos.textendepos;
					var b2 = htmlpos.textstartpos <= right && right <= htmlpos.textendepos;
					var isspan1 = htmlpos.token.IsHTMLTag && htmlpos.token.Elementname == "span" && htmlpos.token.IsStartingHTMLTag;
					var isspan2 = htmlpos.token.IsHTMLTag && htmlpos.token.Elementname == "span" && !htmlpos.token.IsStartingHTMLTag;


					switch (state) {
						case 0:
							if (isspan1) {
								helper = tok;
								if (htmlpos.textstartpos == left) {
									// Adds the declaration to the existing span's style instead of
									// nesting a new span.
									tok = "<" + htmlpos.token.Elementname + " " + TagSoupHTMLParser.AddToAttributes(htmlpos.token.AttributeText, "style", fontstyle) + ">";
									state = 2;
								}
								else {
									state = 4;
								}
							}


							if (b1 && b2) {
								if (htmlpos.token.IsSelfClosingHTMLTag) {
									tok = "<span style=\"" + fontstyle + "\">" + htmlpos.token.HTMLTag + "</span>";
								}
								else {
									// Offset of left within this token's text, since textendepos -
									// textlen is its text start; the middle piece of Split is the
									// part that gets wrapped.
									var split = left - (htmlpos.textendepos - htmlpos.textlen);
									var tag = htmlpos.token.HTMLTag.Split(split, split + length);
									tok = tag.Item1 + "<span style=\"" + fontstyle + "\">" + tag.Item2 + "</span>" + tag.Item3;
								}
								state = 99;
							}
							else if (b1) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag = htmlpos.token.HTMLTag.Split(split);
								tok = tag.Item1 + "<span style=\"" + fontstyle + "\">" + tag.Item2;
								state = 1;
							}

							break;

						case 1:
							if (b2) {
								if (htmlpos.token.IsSelfClosingHTMLTag) {
									tok = htmlpos.token.HTMLTag + "</span>";
								}
								else {
									var split = right - htmlpos.textstartpos;
									var tag = htmlpos.token.HTMLTag.Split(split);
									tok = tag.Item1 + "</span>" + helper + tag.Item2;
								}
								state = 99;
							}
							else if (isspan1) {
								// A nested span start inside the range moves to state 3, and its
								// end returns to state 1.
								state = 3;
							}
							else if (isspan2) {
								state = 1;
							}
							break;

						case 2:
							// The reused span's own end finishes the job if it comes before right.
							// Otherwise the token holding right is split, the span is closed
							// there, and helper, the span's original tag, reopens it for the rest.
							if (isspan2) {
								state = 99;
							}
							else if (b2) {
								if (htmlpos.token.IsSelfClosingHTMLTag) {
									tok = htmlpos.token.HTMLTag;
								}
								else {
									var split = right - htmlpos.textstartpos;
									var tag = htmlpos.token.HTMLTag.Split(split);
									tok = tag.Item1 + "</span>" + helper + tag.Item2;
								}
								state = 99;
							}
							break;

						case 3:
							if (isspan2) {
								helper = string.Empty;
								state = 1;
							}

							break;

						case 4:
							// State 4 is inside a span that began before left. A range inside one
							// token is wrapped directly. A range starting here and running on
							// closes the outer span at left and opens a styled span, moving to
							// state 5.
							if (b1 && b2) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag = htmlpos.token.HTMLTag.Split(split, split + length);
								tok = tag.Item1 + "<span style=\"" + fontstyle + "\">" + tag.Item2 + "</span>" + tag.Item3;
								state = 99;
							}
							else if (b1) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag = htmlpos.token.HTMLTag.Split(split);
								helper = "<span style=\"" + fontstyle + "\">";
								tok = tag.Item1 + "</span>" + helper + tag.Item2;
								state = 5;
							}
							else if (isspan2) {
								// The outer span ended before left, so searching resumes in state
								// 0.
								helper = string.Empty;
								state = 0;
							}

							break;

						case 5:
							if (isspan2) {
								// At the outer span's end the styled span is reopened after it,
								// and state 6 closes it in the token holding right.
								tok += helper;
								state = 6;
							}
							break;

						case 6:
							if (b2) {
								var split = right - htmlpos.textstartpos;
								var tag = htmlpos.token.HTMLTag.Split(split);
								tok = tag.Item1 + "</span>" + tag.Item2;
								helper = string.Empty;
								state = 99;
							}
							break;

						case 99:
							helper = string.Empty;
							break;
					}
					newhtml += tok;
				}
			}
			this.SetHtml(newhtml);
		}


		/// <summary>
		/// Wraps the range in the tag named by a single letter, merging with existing tags of that
		/// letter instead of nesting. State 1 has opened the tag and closes it at right; a
		/// same-letter element inside is dropped along with its end (state 3). State 2 is inside an
		/// existing element, and its end returns to 0. A range wholly inside that element needs
		/// nothing new (state 4). A range starting inside it drops that element's closing tag, so
		/// the element extends to right (3, then 1).
		/// </summary>
		void AddStyle(int left, int length, string tag) {
			int state = 0;
			string newhtml = string.Empty;
			foreach (HTMLPos htmlpos in enumHTMLPos()) {
				if (htmlpos.token != null) {
					string tok = htmlpos.token.HTMLTag;
					var right = left + length;
					var b1 = htmlpos.textstartpos <= left && left < htmlpos.textendepos;
					var b2 = htmlpos.textstartpos <= right && right <= htmlpos.textendepos;
					var istag1 = htmlpos.token.IsHTMLTag && htmlpos.token.Text == tag && htmlpos.token.IsStartingHTMLTag;
					var istag2 = htmlpos.token.IsHTMLTag && htmlpos.token.Text == tag && !htmlpos.token.IsStartingHTMLTag;

					switch (state) {
						case 0:
							if (istag1) {
								tok = htmlpos.token.HTMLTag;
								state = 2;
							}
							else if (htmlpos.token.IsHTMLTag && !htmlpos.token.IsSelfClosingHTMLTag) {
								break;
							}

							if (b1 && b2) {
								if (htmlpos.token.IsSelfClosingHTMLTag) {
									tok = "<" + tag + ">" + htmlpos.token.HTMLTag + "</" + tag + ">";
								}
								else {
									var split = left - (htmlpos.textendepos - htmlpos.textlen);
									var tag2 = htmlpos.token.HTMLTag.Split(split, split + length);
									tok = tag2.Item1 + "<" + tag + ">" + tag2.Item2 + "</" + tag + ">" + tag2.Item3;
								}
								state = 99;
							}
							else if (b1) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag2 = htmlpos.token.HTMLTag.Split(split);
								tok = tag2.Item1 + "<" + tag + ">" + tag2.Item2;
								state = 1;
							}
							break;

						case 1:
							if (b2) {
								var split = right - htmlpos.textstartpos;
								if (htmlpos.token.IsSelfClosingHTMLTag) {
									tok = htmlpos.token.HTMLTag + "</" + tag + ">";
								}
								else {
									var tag2 = htmlpos.token.HTMLTag.Split(split);
									tok = tag2.Item1 + "</" + tag + ">" + tag2.Item2;
								}
								state = 99;
							}

							if (istag1) {
								tok = "";
								state = 3;
							}
							break;


						case 2:
							if (istag2) {
								tok = htmlpos.token.HTMLTag;
								state = 0;
							}

							if (b1 && b2) { state = 4; }
							else if (b1) { state = 3; }

							break;


						case 3:
							if (istag2) {
								tok = "";
								state = 1;
							}

							if (b2) { state = 4; }

							break;


						case 4:
							if (istag2) {
								state = 99;
							}

							break;
					}

					newhtml += tok;
				}
			}


			this.SetHtml(newhtml);
		}


		/// <summary>
		/// Removes the tag named by a single letter from the range by dropping, splitting or
		/// reopening tags. For these tags b1 and b2 mean the tag sits exactly at left or right; for
		/// other tokens b2 uses a strict end. State 1 is unformatted text inside the range, and 2
		/// is inside an element that began before left. State 3 is inside the range after the
		/// element was closed or dropped, and 4 waits for the element's own end before copying the
		/// rest.
		/// </summary>
		void RemoveStyle(int left, int length, string tag) {
			int state = 0;
			string newhtml = string.Empty;
			foreach (HTMLPos htmlpos in enumHTMLPos()) {
				if (htmlpos.token != null) {
					string tok = htmlpos.token.HTMLTag;
					var right = left + length;
					var b1 = htmlpos.textstartpos <= left && left < htmlpos.textendepos;
					var b2 = htmlpos.textstartpos <= right && right < htmlpos.textendepos;
					var istag1 = htmlpos.token.IsHTMLTag && htmlpos.token.Text == tag && htmlpos.token.IsStartingHTMLTag;
					var istag2 = htmlpos.token.IsHTMLTag && htmlpos.token.Text == tag && !htmlpos.token.IsStartingHTMLTag;
					if (istag1 || istag2) {
						b1 = htmlpos.textstartpos == left;
						b2 = htmlpos.textstartpos == right;
					}

					switch (state) {
						case 0:
							if (istag1 && b1) {
								tok = "";
								state = 3;
							}
							else if (istag1) {
								state = 2;
							}
							else if (b1) {
								state = 1;
							}

							break;

						case 1:
							if (b2) {
								state = 99;
							}
							else if (istag1) {
								tok = "";
								state = 3;
							}
							break;

						case 2:
							if (b1 && b2) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag2 = htmlpos.token.HTMLTag.Split(split, split + length);
								// The range lies inside one formatted token, so the element is
								// closed before it and reopened after it; "<b>abcd</b>" with left
								// 1 and length 2 becomes "<b>a</b>bc<b>d</b>".
								tok = tag2.Item1 + "</" + tag + ">" + tag2.Item2 + "<" + tag + ">" + tag2.Item3;

								state = 4;
							}
							else if (b1 && istag2) {
								state = 0;
							}
							else if (b1) {
								var split = left - (htmlpos.textendepos - htmlpos.textlen);
								var tag2 = htmlpos.token.HTMLTag.Split(split);
								tok = tag2.Item1 + "</" + tag + ">" + tag2.Item2;
								state = 3;
							}
							break;


						case 3:
							if (istag2 && b2) {
								tok = "";
								state = 99;
							}
							else if (istag2) {
								tok = "";
								state = 1;
							}
							else if (b2) {
								var split = right - htmlpos.textstartpos;
								var tag2 = htmlpos.token.HTMLTag.Split(split);
								// The range ends inside this token, so the tag is reopened at
								// right for the rest of the element.
								tok = tag2.Item1 + "<" + tag + ">" + tag2.Item2;
								state = 4;
							}
							break;


						case 4:
							if (istag2) {
								state = 99;
							}
							break;
					}

					newhtml += tok;
				}
			}


			this.SetHtml(newhtml);
		}	



		/// <summary>
		/// Builds the drawer from the current markup through DrawerTextEditXX.
		/// </summary>
		public override DrawerVert CreateDrawer() {
			return DrawerTextEditXX.CreateDrawer(this.m_Html);
		}

		/// <summary>
		/// The copy is a new buffer over the same markup string, which its SetHtml normalizes
		/// again.
		/// </summary>
		public override object Clone() {
			return Create(this.m_Html);
		}
	}
}

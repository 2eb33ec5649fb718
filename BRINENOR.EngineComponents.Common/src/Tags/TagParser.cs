namespace BRINENOR.EngineComponents.Common.Tags
{
	using System.Linq;
	using System.Text.RegularExpressions;

	using BRINENOR.EngineComponents.Common.Extension;

	public class TagParser
	{
		public static readonly string PatternCreateMetatag = "#[{0}]";

		/// <summary>
		/// The Metatags set from this application is enclosed in from and trailing marks, e.g. [ ]. In order to make them clickable we have to set a star as modifier to them.
		/// <remarks>
		/// Class regex, character group "[word]", lazy, result in parenthesis, e.g. Keyword
		/// </remarks>
		/// </summary>
		public static readonly string Pattern = @"#\*?\[(\w+?)\]";

		/// <summary>
		/// Removes each word that occurs again later and keeps the last copy, so "rock pop rock"
		/// gives " pop rock". Matching is case-sensitive, and "." stops at a line break.
		/// </summary>
		public static readonly string DuplicatePattern = @"\b(\S+)\b(?=.*\b\1\b.*)";

		/// <summary>
		/// Keeps only capture group 1, the bare word, and drops "#", "*" and the brackets.
		/// </summary>
		public static readonly string ReplacementPattern = @"$1";
		/// <summary>
		/// CreateRawDescription splits tag lists on this. RemoveMetaTags strips it when it follows
		/// a tag or ends the text.
		/// </summary>
		public static readonly string MetatagDelimiter = ";";

		public static readonly string Tag_Prefix = "Tag: ";

		public static string NewLine_Tag_Prefix => System.Environment.NewLine + Tag_Prefix;

		/// <summary>
		/// Prefixes the Metatags with the tag prefix.
		/// </summary>
		/// <param name="metaTags"></param>
		/// <returns></returns>
		public static string MetaTagsFormated(string metaTags)
		{
			// Empty tags give an empty string, which JoinFormated then drops, so no bare "Tag: "
			// line appears.
			return string.IsNullOrWhiteSpace(metaTags) ? string.Empty : Tag_Prefix + metaTags;
		}

		public static string DescriptionFormated(string descriptionOnly, string metaTags)
		{
			// For example, ("Hit", "pop; rock") gives "Hit", a newline, then "Tag: pop; rock".
			return StringExtensions.JoinFormated(System.Environment.NewLine, descriptionOnly, MetaTagsFormated(metaTags));
		}

		/// <summary>
		/// Replaces all the Tag-Metas sectioned with the tags-mark [] by their plain value.
		/// </summary>
		/// <param name="text">Any text</param>
		/// <returns>
		/// Returns the input string by replacing all the Tags-Meet sectioned with their markers.
		/// <remarks>
		/// E.g. if an input string is "#[murder] #[song] The Jackson 5's hit song #[music] is a murder mystery involving infatuation with an exotic dancer.",
		///      the function will return "murder song The Jackson 5's hit song music is a murder mystery involving infatuation with an exotic dancer."
		/// </remarks>
		/// </returns>
		public static string RemoveSymbols(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return string.Empty;
			}

			return Regex.Replace(text.Trim(), Pattern, ReplacementPattern, RegexOptions.CultureInvariant);
		}

		public static string RemoveDuplicates(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return string.Empty;
			}

			// The trim happens before the replace, so removing a leading word can leave a leading
			// space.
			return Regex.Replace(text.Trim(), DuplicatePattern, string.Empty, RegexOptions.CultureInvariant);
		}

		public enum FormatType
		{
			Show,
			Search,
			RawTag,
			XMP,
			AutoSearch,
			RemoveTags,
			PlainText
		}

		public static string GetMetaTagsAggregateAsString(string rawMetatags, FormatType formatType)
		{
			MatchCollection matchCollection = GetMetaTags(rawMetatags);

			// Values are whole matches with their markers, such as "#[pop]", not the bare word.
			System.Collections.Generic.List<string> list = matchCollection
				.Cast<Match>().Select(item => item.Value)
				.ToList();

			return AggregateAsString(list, formatType);
		}

		/// <summary>
		/// Retrieves all metatags found in the text in the format #[word] or #*[word].
		/// </summary>
		/// <param name="rawDescription"></param>
		/// <returns>
		/// MatchCollection of Metatags
		/// </returns>
		public static MatchCollection GetMetaTags(string rawDescription)
		{
			// Regex.Matches throws on null input, so null or whitespace yields an empty collection
			// instead.
			if (string.IsNullOrWhiteSpace(rawDescription))
			{
				rawDescription = string.Empty;
			}

			return Regex.Matches(rawDescription, Pattern, RegexOptions.CultureInvariant);
		}

		/// <summary>
		/// Formats the tag value as a metatag, e.g. #[value].
		/// </summary>
		/// <param name="tagValue"></param>
		/// <returns></returns>
		public static string AsTag(string tagValue)
		{
			if (string.IsNullOrWhiteSpace(tagValue))
			{
				return string.Empty;
			}

			// The value is not checked against Pattern. "hip hop" gives "#[hip hop]", which
			// GetMetaTags does not match.
			return string.Format(PatternCreateMetatag, tagValue.Trim());
		}

		/// <summary>
		/// Retrieves a raw description from Description Only and the Metatags.
		/// </summary>
		/// <remarks>
		/// E.g.: 2004 recording by British band The Killers; Favorite;Song;Hit => 2004 recording by British band The Killers #[Favorite] #[Song] #[Hit]
		/// </remarks>
		/// <param name="descriptionOnly"></param>
		/// <param name="metatags"></param>
		/// <returns></returns>
		public static string CreateRawDescription(string descriptionOnly, string metatags)
		{
			descriptionOnly = descriptionOnly ?? string.Empty;

			if (string.IsNullOrWhiteSpace(metatags))
			{
				return descriptionOnly;
			}

			// Entries keep their spaces here and AsTag trims them, so "pop; rock" becomes "#[pop]
			// #[rock]".
			string[] splittedMetatags = metatags.Split(new[] { MetatagDelimiter }, System.StringSplitOptions.RemoveEmptyEntries);
			string rawMetaTags = AsTag(splittedMetatags.ToList());

			return descriptionOnly + " " + rawMetaTags;
		}

		/// <summary>
		/// Formats each Metatag with the tags-mark #[ ].
		/// </summary>
		/// <remarks>
		/// E.g. { "favorite", "song", "hit" } ==> "#[favorite] #[song] #[hit]"
		/// </remarks>
		/// <param name="tags"></param>
		/// <returns></returns>
		public static string AsTag(System.Collections.Generic.List<string> tags)
		{
			string result = string.Empty;

			switch (tags.Count)
			{
				case 0:
					break;

				case 1:
					result = AsTag(tags.First());
					break;

				default:
					result = string.Join(" ", tags.Select(tag => AsTag(tag)));
					break;
			}

			return result;
		}

		/// <summary>
		/// Removes all tags-mark from text with metatags formatted with tags-mark in it.
		/// </summary>
		/// <remarks>
		/// E.g. "#[Murder] #[Song] The Jackson 5's hit song #[Music] is a murder mystery involving infatuation with an exotic dancer." => "The Jackson 5's hit song  is a murder mystery involving infatuation with an exotic dancer.".
		/// </remarks>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string RemoveMetaTags(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return string.Empty;
			}

			MatchCollection matchCollection = GetMetaTags(text);

			string result = matchCollection.Cast<Match>().Aggregate(text, (current, match) =>
				{
					// The ";"-suffixed form must be removed first, or the plain replace would
					// leave the ";" behind. Replace removes every copy, so a repeated tag is gone
					// after its first pass.
					current = current.Replace(match.Value + MetatagDelimiter, string.Empty);
					return current.Replace(match.Value, string.Empty);
				}).Trim();

			// Only one trailing ";" is removed, after Trim. "Hit; #[pop]" becomes "Hit;" and then
			// "Hit".
			if (result.EndsWith(MetatagDelimiter))
			{
				result = result.Remove(result.Length - 1);
			}

			return result;
		}

		/// <summary>
		/// Joins the keywords according to the format type: Show, XMP, AutoSearch and RemoveTags with "; ", Search and
		/// PlainText with a space, RawTag as metatags. Each keyword stays as given, so "#[pop]" is still found by
		/// GetMetaTags, SplitNotesTags and RemoveMetaTags afterwards; CreateRawDescription splits an AutoSearch
		/// list on ";" again.
		/// </summary>
		/// <param name="metadataKeywords"></param>
		/// <param name="formatType"></param>
		/// <returns></returns>
		public static string AggregateAsString(System.Collections.Generic.ICollection<string> metadataKeywords, FormatType formatType)
		{
			string result = string.Empty;

			if (null == metadataKeywords)
			{
				return result;
			}

			switch (formatType)
			{
				case FormatType.Show:
				case FormatType.XMP:
				case FormatType.AutoSearch:
				case FormatType.RemoveTags:
					// DefaultIfEmpty turns an empty collection into a single null. Aggregate then
					// does not throw but returns null, here and under Search. {"pop","rock"} gives
					// "pop; rock".
					result = metadataKeywords.DefaultIfEmpty()
						.Aggregate((a, b) => a + "; " + b);
					break;

				case FormatType.Search:
				case FormatType.PlainText:
					result = metadataKeywords.DefaultIfEmpty()
						.Aggregate((a, b) => a + " " + b);
					break;

				case FormatType.RawTag:
					var rawTags = metadataKeywords.DefaultIfEmpty();
					// Because of DefaultIfEmpty the count is never 0. An empty collection reaches
					// AsTag(null), which returns an empty string.
					switch (rawTags.Count())
					{
						case 0:
							break;

						case 1:
							result = AsTag(rawTags.First());
							break;

						default:
							result = string.Join(" ", rawTags.Select(tag => AsTag(tag)));
							break;
					}
					break;
			}

			return result;
		}
	}
}

/*
 * Parses tag markers of the form "#[name]" or "#*[name]", where the asterisk marks the tag as
 * mandatory, into a bare Name and a normalized FullName. Reverse turns a tag into its opposite
 * kind. Equality and hashing use Name and FullName, so the same name with a different marker gives
 * a different tag. Two static helpers build a full name from a bare name and pick the second
 * dot-separated part of a value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class Tag : IEqualityComparer<Tag>
	{
		/// <summary>
		/// The dot that SplitFromValue splits on.
		/// </summary>
		public const string Separator = ".";

		private const string MandStart = "#*[";

		private const string Start = "#[";

		private const string End = "]";

		private string fullName;

		private string name;

		private bool isMandatory;

		public string FullName
		{
			get
			{
				return this.fullName;
			}
			private set
			{
				this.fullName = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			private set
			{
				this.name = value;
			}
		}

		public bool IsMandatory
		{
			get
			{
				return this.isMandatory;
			}
			private set
			{
				this.isMandatory = value;
			}
		}

		/// <summary>
		/// Leaves every field unset. Reverse uses it together with the private setters in an object
		/// initializer.
		/// </summary>
		public Tag()
		{
		}

		public Tag(string name)
		{
			this.ParseValue(name);
		}

		/// <summary>
		/// Examples: "#*[abc]" and "#*[abc" both give Name "abc", FullName "#*[abc]" and mandatory
		/// true. "#[abc]" gives Name "abc" and FullName "#[abc]". Plain "abc" is wrapped as
		/// "#[abc]". The value must not be null, because StartsWith is called on it first.
		/// </summary>
		private void ParseValue(string value)
		{
			if (value.StartsWith("#*["))
			{
				this.FullName = (value.EndsWith("]") ? value : string.Concat(value, "]"));
				this.Name = (value.EndsWith("]") ? value.Substring(3, value.Length - 4) : value.Substring(3, value.Length - 3));
				this.IsMandatory = true;
				return;
			}
			if (!value.StartsWith("#["))
			{
				this.FullName = string.Concat(Start, value, "]");
				this.Name = value;
				this.IsMandatory = false;
				return;
			}
			this.FullName = (value.EndsWith("]") ? value : string.Concat(value, "]"));
			this.Name = (value.EndsWith("]") ? value.Substring(2, value.Length - 3) : value.Substring(2, value.Length - 2));
			this.IsMandatory = false;
		}

		/// <summary>
		/// Keeps Name, flips IsMandatory and rebuilds FullName with the opposite prefix, for
		/// example "#*[abc]" becomes "#[abc]".
		/// </summary>
		public Tag Reverse()
		{
			return new Tag()
			{
				Name = this.Name,
				IsMandatory = !this.IsMandatory,
				FullName = string.Concat((this.IsMandatory ? Start : MandStart), this.Name, "]")
			};
		}

		public override bool Equals(object obj)
		{
			return this.Equals(this, obj as Tag);
		}

		/// <summary>
		/// Tags with non-null FullName are equal only when the full names match, so "#[abc]" and
		/// "#*[abc]" differ. Two tags with null Name are equal. A null argument gives false.
		/// </summary>
		public bool Equals(Tag x, Tag y)
		{
			if (x == null || y == null)
			{
				return false;
			}
			if (x.Name == null)
			{
				return y.Name == null;
			}
			if (!x.Name.Equals(y.Name) || x.FullName != null)
			{
				return (x.FullName.Equals(y.FullName) ? true : false);
			}
			return (y.FullName == null ? true : false);
		}

		/// <summary>
		/// Splits on "." and drops empty parts, then returns the second part. "a.b.c" gives "b",
		/// while "a." and ".b" each leave one part and give null, as does empty input.
		/// </summary>
		public static string SplitFromValue(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			if (!value.Contains("."))
			{
				return null;
			}
			string[] pieces = value.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
			if (pieces.Length >= 2)
			{
				return pieces[1];
			}
			return null;
		}

		/// <summary>
		/// "abc" gives "#[abc]". A non-mandatory full name is always built, and the name is not
		/// checked.
		/// </summary>
		public static string ToFullName(string tagName)
		{
			return string.Format("{0}{1}{2}", Start, tagName, "]");
		}

		/// <summary>
		/// XORs the hashes of Name and FullName, with null counting as 0, which matches Equals for
		/// tags that compare equal.
		/// </summary>
		public int GetHashCode(Tag obj)
		{
			if (obj == null)
			{
				return 0;
			}
			return ((obj.Name == null ? 0 : obj.Name.GetHashCode()) ^ (obj.FullName == null ? 0 : obj.FullName.GetHashCode())).GetHashCode();
		}

		public override int GetHashCode()
		{
			return this.GetHashCode(this);
		}
	}
}

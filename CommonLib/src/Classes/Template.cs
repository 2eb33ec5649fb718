/*
 * Describes a template and defines its ordering and equality. CompareTo sorts by section path,
 * then puts names ending in " (User)" last, then sorts by name. Equals requires the same name and
 * an identical section path, and a null Section acts as an empty path in both.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace CommonLib.Classes
{
    public class Template : IComparable<Template>
    {
        public string Name;
        public bool Hide;
        public Dictionary<string, string> SpecialLabel;
        public string Path;
        public LinkedList<string> Section; //This can be null if the template is a user template.
        public int Id;

        /// <summary>
        /// Paths are compared step by step. When one path is a prefix of the other, the shorter
        /// side returns +1, so [A, B] sorts before [A].
        /// </summary>
        public int CompareTo( Template other )
        {
            var nameEnd = 0;
            var otherEnd = 0;
            if (other.Name.EndsWith(" (User)")) otherEnd++;
            if (Name.EndsWith(" (User)")) nameEnd++;

            var firstSec = Section?.First;
            var otherSec = other.Section?.First;

            while (true)
            {
                if (firstSec == null && otherSec == null) //Both null. Templates are the same
                {
                    break;
                }
                if (firstSec == null) return +1; //The other have a greater depth
                if (otherSec == null) return -1;
                var result = firstSec.Value.CompareTo(otherSec.Value);
                if (result != 0) return result;
                firstSec = firstSec.Next;
                otherSec = otherSec.Next;
            }

            if (nameEnd > otherEnd) return +1;
            if (otherEnd > nameEnd) return -1;

            //End of tree - use name - list users last and alfa sort
            return Name.CompareTo(other.Name);
        }

        /// <summary>
        /// Throws KeyNotFoundException if either template lacks the label.
        /// </summary>
        public int CompareTo(Template other, string specialLabel)
        {
            return SpecialLabel[specialLabel].CompareTo(other.SpecialLabel[specialLabel]);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            var other = obj as Template;
            if ( other == null) { return false; }
            if (other.Name == Name)
            {
                var node = Section?.First;
                var node2 = other.Section?.First;
                while (node != null && node2 != null)
                {
                    if (node.Value == node2.Value)
                    {
                        node = node.Next;
                        node2 = node2.Next;
                    }
                    else return false;
                }
                // Both nodes are null only when the paths have equal length; a prefix match leaves
                // one node set and returns false.
                if (node == node2) return true;
                return false;
            }
            return false;
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            // Hashing Name alone stays consistent with Equals, since equal templates always share
            // a name.
            return Name.GetHashCode();
        }
    }
}

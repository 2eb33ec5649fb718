/*
 * A plain pair of a name string and a value string. Both start null, and nothing here checks or
 * relates them.
 */
using System;

namespace BRINENOR.EngineComponents.Configurations.Models
{
	public class CustomProperty
    {
        private String _name;

        private string _value;

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Leaves both fields null. Callers set Name and Value afterwards.
        /// </summary>
        public CustomProperty()
        {

        }

	}
}

/*
 * Holds one configuration snapshot as plain mutable data: two titles, a description, an
 * identifier, enabled and visible flags, and a dictionary of named amounts keyed by string. Every
 * property reads and writes its own backing field with no checks, so null and any other value is
 * stored exactly as given.
 */
using System.Collections.Generic;

namespace App
{
    class ConfigRecord : IConfigSnapshot
    {
        string title2;
        public string Title2
        {
            get
            {
                return this.title2;
            }
            set
            {
                this.title2 = value;
            }
        }

        string title;
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        string description;
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        string identifier;
        public string Identifier
        {
            get
            {
                return this.identifier;
            }
            set
            {
                this.identifier = value;
            }
        }

        bool isEnabled;
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
            }
        }

        bool isVisible;
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                this.isVisible = value;
            }
        }

        /// <summary>
        /// Starts null until assigned; the dictionary is stored and returned by reference, so a
        /// caller that changes the returned dictionary changes this record's entries too.
        /// </summary>
        Dictionary<string, NamedAmount> entries;
        public Dictionary<string, NamedAmount> Entries
        {
            get
            {
                return this.entries;
            }
            set
            {
                this.entries = value;
            }
        }
    }
}

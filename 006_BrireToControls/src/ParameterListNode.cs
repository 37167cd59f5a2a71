/*
 * Wraps a parameter list in a WinForms tree node so it can sit in a tree view and be edited
 * through a type converter. The node's Name keeps the full path it was built from, while its
 * visible Text is only the last path segment. Writes through the indexer go into the wrapped list
 * and record the written parameter as the latest change. The Fields table is created the first
 * time it is read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireTo.Controls
{
    /// <summary>
    /// Points designers and property grids at ParameterListObjectConverter for showing and
    /// converting this node.
    /// </summary>
    [TypeConverter(typeof(ParameterListObjectConverter))]
    public class ParameterListNode : TreeNode, IParameterListObject
    {
        private Parameter latestChangedParameter;
        private bool isEditAllowed;
        private ParameterList parameterList;
        private ObjectTable fields;


        public ObjectTable Fields 
        {
            get
            {
                // Created on first read, so callers always get a table even if none was ever
                // assigned.
                if (fields == null) fields = new ObjectTable();
                return fields;
            }

            set 
            {
                // The assigned value replaces the table, so assigning null leaves the field null
                // until the next read creates a new empty table.
                if (fields == null) fields = new ObjectTable();
                fields = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterListNode(string name)
            : base(name)
        {
            ParametersList = new ParameterList();
            Name = name;
            // Splits on both separators so Windows and Unix style paths work; for example
            // "root/group\\speed" gives Text "speed", while "root/group/" ends in an empty segment
            // and gives an empty Text.
            string[] strings = name.Split(new char[] { '\\', '/' });
            if (strings != null && strings.Length > 0)
            {
                Text = strings[strings.Length - 1];
            }
            else
            {
                Text = name;
            }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parameters">The parameters that the node manages.</param>
        public ParameterListNode(ParameterList parameters)
            : base(parameters.name)
        {
            // The given list is used as is, and its name becomes the node's Name and the source of
            // its Text.
            ParametersList = parameters;
            Name = parameters.name;
            string[] strings = parameters.name.Split(new char[] { '\\', '/' });
            if (strings != null && strings.Length > 0)
            {
                Text = strings[strings.Length - 1];
            }
            else
            {
                Text = parameters.name;
            }
        }

        #region IParameterListObject Members

        /// <summary>
        /// Property returning and setting the list of parameter.
        /// </summary>
        public ParameterList ParametersList
        {
            get
            {
                return parameterList;
            }
            set
            {
                parameterList = value;
            }
        }
        /// <summary>
        /// True if the values of the parameters in the list are allowed to be changed.
        /// </summary>
        public bool IsEditAllowed
        {
            get
            {
                return isEditAllowed;
            }
            set
            {
                isEditAllowed = value;
            }
        }
        /// <summary>
        /// The lat changed parameter in the node.
        /// </summary>
        public Parameter LatestChangedParameter
        {
            get
            {
                return latestChangedParameter;
            }
            set
            {
                latestChangedParameter = value;
            }
        }

        #endregion

        #region ParameterList Members
        /// <summary>
        /// The i'th parameter in the list.
        /// </summary>
        public Parameter this[int index]
        {
            get
            {
                return ParametersList.parameters[index];
            }
            set
            {
                // Writes straight into the wrapped list, so the write throws if ParametersList is
                // null or the index is out of range.
                ParametersList.parameters[index] = value;
                // Only writes through this indexer are recorded; changes made on ParametersList
                // directly do not update LatestChangedParameter.
                latestChangedParameter = value;
            }
        }
        #endregion
    }
}

using System;
using System.Collections;

namespace BrariRen.Printing
{
    /// <summary>
    /// The types a print method supports, with the options it has for each. A type that has no
    /// options of its own gets DefaultSupportedOptions.
    /// </summary>
    public class SupportedOptionsMapper
    {
        private ArrayList knownTypes = new ArrayList();
        private Hashtable options = new Hashtable();
        private PrintMethodOptions defaultSupportedOptions = PrintMethodOptions.CanPrintVisualStyle | PrintMethodOptions.CanPrintNonVisualStyle;

        public PrintMethodOptions DefaultSupportedOptions
        {
            get { return defaultSupportedOptions; }
            set { defaultSupportedOptions = value; }
        }

        public Type[] KnownTypes
        {
            get { return (Type[])knownTypes.ToArray(typeof(Type)); }
        }

        /// <summary>
        /// The known types' full names, separated by commas.
        /// </summary>
        public string KnownTypesDescription
        {
            get
            {
                string[] names = new string[knownTypes.Count];
                for (int i = 0; i < names.Length; i++)
                    names[i] = ((Type)knownTypes[i]).FullName;
                return string.Join(", ", names);
            }
        }

        public void AddKnownType(Type type)
        {
            if (!knownTypes.Contains(type))
                knownTypes.Add(type);
        }

        public void AddKnownType(Type type, PrintMethodOptions printMethodOptions)
        {
            AddKnownType(type);
            options[type] = printMethodOptions;
        }

        public void RemoveKnownType(Type type)
        {
            knownTypes.Remove(type);
            options.Remove(type);
        }

        /// <summary>
        /// The known type that stands for the given one: the type itself, else an interface it
        /// implements, else its nearest known base type; null when there is none.
        /// </summary>
        public Type FindMatchingType(Type type)
        {
            if (knownTypes.Contains(type))
                return type;
            foreach (Type implemented in type.GetInterfaces())
                if (knownTypes.Contains(implemented))
                    return implemented;
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                if (knownTypes.Contains(baseType))
                    return baseType;
            return null;
        }

        public PrintMethodOptions GetOptionsForType(Type type)
        {
            Type match = FindMatchingType(type);
            if (match != null && options.ContainsKey(match))
                return (PrintMethodOptions)options[match];
            return defaultSupportedOptions;
        }

        public void SetOptionsForType(Type type, PrintMethodOptions printMethodOptions)
        {
            options[type] = printMethodOptions;
        }
    }
}

using System;
using System.Collections.Generic;

namespace fastJSON
{
    /// <summary>
    /// Optimises datasets by setting a generic schema for all rows
    /// </summary>
    public sealed class DatasetSchema
    {
        /// <summary>
        /// Name of the schema
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Information on each column of the dataset
        /// </summary>
        public List<string> Info { get; set; }
    }

    /// <summary>
    /// Parameters for changing core serialisation behaviour
    /// </summary>
    public sealed class JSONParameters
    {
        /// <summary>
        /// Optimises datasets by implementing a generic schema, works only with column based datasets
        /// </summary>
        public bool UseOptimizedDatasetSchema = true;
        /// <summary>
        /// Serializes readonly properties that have not yet been assigned a value
        /// </summary>
        public bool ShowReadOnlyProperties;
        /// <summary>
        /// Use the optimised fast Guid routines
        /// </summary>
        public bool UseFastGuid = true;
        /// <summary>
        /// Serializes null value keys
        /// </summary>
        public bool SerializeNullValues = true;
        public bool UseUTCDateTime = true;

        /// <summary>
        /// This only takes effect together with UseExtensions. FixValues clears it when extensions
        /// are off.
        /// </summary>
        public bool UsingGlobalTypes = true;
        public bool UseExtensions = true;
        public bool UseEscapedUnicode = true;

        /// <summary>
        /// Uses case insensitive deserialization for keys
        /// </summary>
        public bool IgnoreCaseOnDeserialize;
        public bool EnableAnonymousTypes;

        /// <summary>
        /// Call after setting options. Turning off UseExtensions also forces UsingGlobalTypes off,
        /// because global types depend on extensions.
        /// </summary>
        public void FixValues()
        {
            if (UseExtensions == false)
            {
                UsingGlobalTypes = false;
            }
        }
    }
}

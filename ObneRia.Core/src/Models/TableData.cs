/*
 * Abstract base with a string id, nullable creation and update timestamps, and a byte-array
 * version.
 */
using System;

namespace ObneRia.Core.Models
{
    public abstract class TableData
    {
        public string Id { get; set; }
        
        public DateTimeOffset? UpdatedAt { get; set; }
        
        public DateTimeOffset? CreatedAt { get; set; }
        
        public byte[] Version { get; set; }
    }
}

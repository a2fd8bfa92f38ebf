/*
 * Base type for stored records, giving each an integer Id and an InTime timestamp.
 */
using System;

namespace Obvalio.Core.DataModel
{
    public class BaseEntity
    {
        public int Id { get; set; }
        public DateTime InTime { get; set; }
    }
}

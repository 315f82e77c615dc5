/*
 * Empty ContextPlugin subclass marked Obsolete, so any reference to it is flagged.
 */
using System;
using Zalvelix.Seed.Context;

namespace CandyCatch
{

    [Obsolete("This class is obsolete its not needed anymore")]
    public class CandyTestContext : ContextPlugin
    {
    }
}

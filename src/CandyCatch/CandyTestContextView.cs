/*
 * Empty ContextView subclass marked Obsolete, so any reference to it is flagged.
 */
using System;
using strange.extensions.context.impl;

namespace CandyCatch
{

    [Obsolete("This class is not needed anymore")]
    public class CandyTestContextView : ContextView
    {

    }

}

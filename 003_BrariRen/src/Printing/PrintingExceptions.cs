/*
 * Defines the event-args type carried by the SupportedTypeAdded and SupportedTypeRemoved events,
 * and the exceptions ValidateControl throws when a control fails one of its checks.
 */
using System;

namespace BrariRen.Printing
{
    /// <summary>
    /// Carries the Type passed to AddSupportedType or RemoveSupportedType; it is set in the
    /// constructor and exposed read-only.
    /// </summary>
    public class SupportedTypeEventArgs : EventArgs
    {
        private Type type;
		
	    public SupportedTypeEventArgs(Type type)
        {
            this.type = type;
        }
        
        public Type SupportedType
        {
            get { return type; }
        }
    }	
	#region Base Exceptions
	/// <summary>
	/// Each exception only passes its message to Exception; ValidateControl builds these messages
	/// from PrintResources format strings.
	/// </summary>
	public class ControlVisualStyleException: Exception
    {
        public ControlVisualStyleException(string message)
            : base(message) 
        {
            
        }
    }

    public class ControlNonVisualStyleException : Exception
    {
        public ControlNonVisualStyleException(string message)
            : base(message)
        {
            
        }
    }

    public class ControlVisibilityException : Exception
    {
        public ControlVisibilityException(string message)
            : base(message)
        {
            
        }
    }

    public class InvalidTypeException : Exception
    {
        public InvalidTypeException(string message)
            : base (message)
        {
             
        }        
    }

    public class ControlNotCreatedException : Exception
    {
        public ControlNotCreatedException(string message)
            : base (message)
        {
             
        }
    }

    public class InvokeRequiredException : Exception
    {
        public InvokeRequiredException(string message)
            : base(message)
        {
        }
    }
	#endregion
	

    
}

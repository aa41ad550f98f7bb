using System;

using System.Windows.Forms;


namespace Telnovex.UI
{
    /// <summary>
    /// Used to catch errors in conversion, and show red
    /// marks, near values that could not be parsed, and pass the
    /// strings down to the unit conversion classes for error checking,
    /// if it passed the appropriate checks.
    /// </summary>
    public class UnitConversionBindingSourceErrorHelper
    {
        ErrorProvider m_errorProvider;

        public UnitConversionBindingSourceErrorHelper(ContainerControl control)
        {
            m_errorProvider = new ErrorProvider(control);
        }

        public ContainerControl ContainerControl
        {
            get
            {
                return m_errorProvider.ContainerControl;
            }
            set
            {
                m_errorProvider.ContainerControl = value;
            }
        }

        public void AttachBindingHandler(Binding binding)
        {
            // The handler is added and never removed; calling this twice for one binding shows
            // errors twice.
            binding.BindingComplete += new BindingCompleteEventHandler(OnBindingComplete);
        }

        void OnBindingComplete(object sender, BindingCompleteEventArgs e)
        {
            switch(e.BindingCompleteState)
            {
                // If the UnitConversionBindingSource can't parse the value, it sends back an
                // exception.  In addition, on the second pass, it sends back a parsed value
                // back, and lets the next system take care of it

                // If the UnitConverionBindingSource gets an exception, it's not safe to send back
                // what it sent back the first time.

                case BindingCompleteState.Success:
                    m_errorProvider.SetError(e.Binding.Control, String.Empty);
                    break;
                
                case BindingCompleteState.Exception:
                    // Only UserShowableException messages reach the user as an error mark next to
                    // the control.
                    if(e.Exception is UserShowableException)
                    {
                        m_errorProvider.SetError(e.Binding.Control, e.Exception.Message);
                    }
                    else
                    {                        
                        // For any other exception the change is cancelled and the control is
                        // refilled from the source's current value, so the bad text is not kept.
                        e.Cancel = true;
                        // Assumes the data source is a UnitConversionBindingSource; any other
                        // source throws InvalidCastException.
                        object o = ((UnitConversionBindingSource)e.Binding.DataSource).GetPropertyValue(e.Binding.BindingMemberInfo.BindingMember);
                        Control control = e.Binding.Control;
                        // The bound property is set through reflection with the value as a string,
                        // so it must be a writable string-compatible property.
                        control.GetType().GetProperty(e.Binding.PropertyName).SetValue(
                            control, Convert.ToString(o), null);
                    }

                    break;

                case BindingCompleteState.DataError:
                    m_errorProvider.SetError(e.Binding.Control, e.ErrorText);
                    break;
            }            
        }
    }
}

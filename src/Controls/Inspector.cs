/*
 * Exposes the panel's selected mode, automation and parameter dictionaries as plain properties
 * over the fields the other members read; setters only assign, so callers follow them with
 * UpdateMode or UpdateAutomation to bring buttons, combo boxes and sliders in line.
 */
namespace MetaPlanes.Controls
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Defines the <see cref="Inspector" />
    /// </summary>
    public partial class Inspector : UserControl
    {
        #region Properties

        public Plane.PlaneMode Mode
        {
            get
            {
                return m_selectedMode;
            }
            set
            {
                m_selectedMode = value;
            }
        }

        public Plane.PlaneAuto Automation
        {
            get
            {
                return m_selectedAutomation;
            }
            set
            {
                m_selectedAutomation = value;
            }
        }

        public Dictionary<string, string> Mappings
        {
            get
            {
                return m_mappings;
            }
            set
            {
                // The replacement must hold every combo box name as a key, since
                // RefreshMetaParameters indexes it by name and UpdateMode pairs keys with combo
                // boxes by position.
                m_mappings = value;
            }
        }

        public Dictionary<string, float> AutomationParameters
        {
            get
            {
                return m_automationParameters;
            }
            set
            {
                // Keys must match the slider names in the same order, since SliderValueChanged
                // finds the value label by key position.
                m_automationParameters = value;
            }
        }

        public Dictionary<Plane.PlaneMode, List<string>> MappingsPerMode
        {
            get
            {
                return m_mappingsPerMode;
            }
            set
            {
                m_mappingsPerMode = value;
            }
        }

        #endregion
    }
}

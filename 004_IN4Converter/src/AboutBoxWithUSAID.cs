using System;
using System.Windows.Forms;

namespace IN4Converter
{
    /// <summary>
    /// Форма "Про програму" з відомостями про підтримку USAID (налаштування IsAboutBoxWithRENMEVIO).
    /// </summary>
    public class AboutBoxWithUSAID : AboutBox
    {
        public AboutBoxWithUSAID()
        {
            AddLine("Програма створена за підтримки Агентства США з міжнародного розвитку (USAID).");
        }
    }
}

/*
 * Wraps one serial port device's caption, description and manufacturer, derives the port name and
 * number from the caption, and orders ports by that number.
 */
using System;
using System.Management;
using System.Text.RegularExpressions;

namespace LorriRel
{
    public class ComEntity : IComparable
    {
        private enum ComProperties
        {
            Caption,
            Description,
            Manufacturer
        }

        public ComEntity(string caption)
        {
            Caption = caption;
            PortName = GetPortNameFromCaption(caption);
            Description = GetDescriptionFromCaption(caption);
        }

        public ComEntity(ManagementObject comPort)
        {
            var properties = comPort.Properties;
            Caption = properties["Caption"].Value.ToString();
            PortName = GetPortNameFromCaption(Caption);
            PortNumber = GetPortNumberFromPortName();
            Description = properties["Description"].Value.ToString();
            // A virtual port often reports no manufacturer
            Manufacturer = properties["Manufacturer"].Value?.ToString();
        }

        public string PortName { get; private set; }
        public int PortNumber { get; private set; }

        public string Description { get; private set; }

        public string Caption { get; private set; }

        public string Manufacturer { get; private set; }

        private string GetPortNameFromCaption(string caption)
        {
            // For "USB Serial Port (COM12)" the group captures "COM12"; with no match the result
            // is an empty string.
            return Regex.Match(caption, @"(COM\d+)\)").Groups[1].Value;
        }

        private int GetPortNumberFromPortName()
        {
            // Drops the three-letter "COM" prefix and parses the rest, so "COM12" gives 12; an
            // empty or non-numeric name makes Substring or int.Parse throw.
            return int.Parse(PortName.Substring(3));
        }

        private string GetDescriptionFromCaption(string caption)
        {
            // Cuts before the character preceding the last '(': in "USB Serial Port (COM12)" the
            // '(' is at 16, so 15 characters give "USB Serial Port" without the trailing space.
            return caption.Substring(0, caption.LastIndexOf('(') - 1);
        }

        public override string ToString()
        {
            return Description + " (" + PortName + ")";
        }

        public int CompareTo(object obj)
        {
            // A null sorts before any port; any argument that is not a ComEntity throws.
            if (obj == null)
                return 1;

            var other = obj as ComEntity;
            if (other != null)
            {
                return PortNumber.CompareTo(other.PortNumber);
            }
            throw new ArgumentException("Object is not a ComEntity");
        }
    }
}

/*
 * Base class for named hot keys. It stores modifiers and a key as Win32-style enums and converts
 * them from the WPF ModifierKeys and Key when built through the second constructor. ToString joins
 * the modifiers and the key with "+". Each combined value is split into its members, sorted by
 * OrderAttribute, and shown by its DescriptionAttribute when it has one. Both constructors are
 * protected, so instances come from derived types.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace WindowsPriderix.Services
{
    using System.Windows.Input;

    public class HotKey
    {
        public string Name { get; private set; }
        public KeyModifiers Modifiers { get; private set; }
        public Keys Key { get; private set; }

        public bool IsValid
        {
            // Valid only when at least one modifier and a real key are set. Control with Key None
            // is not valid.
            get { return this.Modifiers != KeyModifiers.None && this.Key != Keys.None; }
        }

        protected HotKey(string name, KeyModifiers modifiers, Keys key)
        {
            this.Name = name;
            this.Modifiers = modifiers;
            this.Key = key;
        }

        protected HotKey(string name, ModifierKeys modifiers, System.Windows.Input.Key key)
            : this(name, Convert(modifiers), Convert(key))
        {
        }

        public override string ToString()
        {
            // The modifiers come first and the key last, joined by "+".
            return EnumsToString(this.Modifiers, this.Key);
        }

        private static string EnumsToString(params Enum[] enumValues)
        {
            var strings = enumValues.Select(v => EnumToString(v)).ToArray();
            return string.Join("+", strings);
        }

        private static string EnumToString(Enum enumValue)
        {
            var enumType = enumValue.GetType();
            var values = Enum.GetValues(enumType);

            // Enum.ToString lists combined flag members separated by ", ". Splitting on that and
            // parsing each part gives one entry per member.
            var text = enumValue.ToString();
            var strings = text.Split(new[] { ", " }, StringSplitOptions.None)
                .Select(v => Enum.Parse(enumType, v))
                .OrderBy(v =>
                {
                    var field = enumType.GetField(v.ToString());
                    var orderAttribute = field.GetCustomAttributes(typeof(OrderAttribute), false).Cast<OrderAttribute>().FirstOrDefault();
                    if (orderAttribute == null)
                    {
                        // Members without an OrderAttribute get -1, so they sort before every
                        // ordered member. OrderBy keeps their order among themselves.
                        return -1;
                    }
                    return orderAttribute.Order;
                })
                .Select(v =>
                {
                    var field = enumType.GetField(v.ToString());
                    var descriptionAttribute = field.GetCustomAttributes(typeof (DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
                    if (descriptionAttribute == null)
                    {
                        // Without a DescriptionAttribute, the member's own name is used.
                        return v.ToString();
                    }
                    return descriptionAttribute.Description;
                })
                .ToArray();

            return string.Join("+", strings);
        }

        /// <summary>
        /// Maps each WPF modifier flag to its counterpart one at a time, so the numeric values of
        /// the two enums need not match.
        /// </summary>
        private static KeyModifiers Convert(ModifierKeys modifiers)
        {
            var convertedModifiers = KeyModifiers.None;

            if ((modifiers & ModifierKeys.Alt) != 0)
            {
                convertedModifiers |= KeyModifiers.Alt;
            }

            if ((modifiers & ModifierKeys.Control) != 0)
            {
                convertedModifiers |= KeyModifiers.Control;
            }

            if ((modifiers & ModifierKeys.Shift) != 0)
            {
                convertedModifiers |= KeyModifiers.Shift;
            }

            if ((modifiers & ModifierKeys.Windows) != 0)
            {
                convertedModifiers |= KeyModifiers.Win;
            }

            return convertedModifiers;
        }

        private static Keys Convert(System.Windows.Input.Key key)
        {
            // Goes through the Win32 virtual-key code, so the result is the Keys member with that
            // numeric value.
            var virtualKeyFromKey = System.Windows.Input.KeyInterop.VirtualKeyFromKey(key);
            return (Keys)Enum.ToObject(typeof(Keys), virtualKeyFromKey);
        }
    }
}

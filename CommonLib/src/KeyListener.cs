/*
 * Provides application-wide hot keys. A single Listener hooks keyboard events, tracks whether Ctrl
 * and Alt are held, and for any other key looks up a registered combo by a numeric code and passes
 * its tag to Entry.ButtonClick. KeyCombo stores one registration and computes the same code: key
 * value times 100, plus 1 for Ctrl, plus 10 for Alt. The encodings in Eval and GetCode must stay
 * identical. AddHook parses a combo from text into the map, and GetListener creates the one
 * instance on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MouseKeyboardActivityMonitor;
using System.Windows.Forms;
using CommonLib.Interfaces;
using MouseKeyboardActivityMonitor.WinApi;

namespace CommonLib
{
    public class Listener
    {
        private readonly KeyboardHookListener _keyboardHook;

        /// <summary>
        /// Keyed by combo code; registering the same combo again replaces the earlier tag.
        /// </summary>
        private Dictionary<int, KeyCombo> _mapCombos;

        /// <summary>
        /// mod1 tracks Ctrl and mod2 tracks Alt. They are set on key down and cleared on key up.
        /// </summary>
        bool mod1 = false;
        bool mod2 = false;
        private readonly ICaseHandling _caseHandling;
        private static Listener _listener = null;
        private Listener(Dictionary<int, KeyCombo> mapCombos, ICaseHandling caseHandling)
        {
            _mapCombos = mapCombos;
            _caseHandling = caseHandling;
            // The hook is enabled at construction, so keys are watched from the first GetListener
            // call on.
            _keyboardHook = new KeyboardHookListener(new AppHooker())
            {
                Enabled = true
            };
            _keyboardHook.KeyDown += KeyboardHookOnKeyDown;
            _keyboardHook.KeyUp += KeyboardHookOnKeyUp;

        }

        private void KeyboardHookOnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            // 17 and 18 are the virtual-key codes of Control and Alt.
            if (keyEventArgs.KeyValue == 17) mod1 = false;
            else if (keyEventArgs.KeyValue == 18) mod2 = false;
        }

        private void KeyboardHookOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
           
            if (keyEventArgs.KeyValue == 17) mod1 = true;
            else if (keyEventArgs.KeyValue == 18) mod2 = true;
            else Eval(keyEventArgs);
        }

        private void Eval(KeyEventArgs keyEventArgs)
        {
            // E.g. with Ctrl and Alt held and key value 83, the code is 8300 + 1 + 10 = 8311. The
            // modifiers alone never reach this method.
            int code = keyEventArgs.KeyValue * 100;
            if (mod1) code++;
            if (mod2) code += 10;
            if (_mapCombos.ContainsKey(code))
            {
                try
                {
                    Entry.ButtonClick(_mapCombos[code].GetTag(), _caseHandling);
                }
                catch (Exception e)
                {
                    Log.Append(Log.Severity.Debug, "Hot key action failed. " + e.Message);
                }
                // The key is swallowed only when a combo matched, even if the action threw.
                keyEventArgs.Handled = true;
            }
        }

        public static Listener GetListener(ICaseHandling caseHandling)
        {
            // Only the first call's caseHandling is kept; later calls return the existing instance
            // and ignore the argument.
            return _listener ?? (_listener = new Listener(new Dictionary<int, KeyCombo>(), caseHandling));
        }


        public KeyCombo AddHook(String key, String tag)
        {
            // Text form such as "Ctrl+Alt+S", where modifier names match in any case.
            if (key.Contains('+'))
            {
                var splits = key.Split('+');
                bool mod1 = false, mod2 = false;
                string actualKey = null;
                foreach (var split in splits)
                {
                    // continue moves on to the next token. Any other token becomes the key, so the
                    // last non-modifier token wins. Text with modifiers only, like "Ctrl+Alt",
                    // throws.
                    switch (split.ToUpper())
                    {
                        case "CTRL":
                            mod1 = true;
                            continue;
                        case "ALT":
                            mod2 = true;
                            continue;
                        default:
                            actualKey = split;
                            break;

                    }
                    
                }
                if(actualKey == null) throw new KeyNotFoundException("No actual key for quick key \"" + key + "\" was found.");
                var combo = new KeyCombo(mod1, mod2, KeyConverter.GetKeyCode(actualKey), tag);
                var code = combo.GetCode();

                if (_mapCombos.ContainsKey(code)) _mapCombos[code] = combo;
                else _mapCombos.Add(code,combo);
                return combo;
            }
            
            // Numeric form "t'f'83": Ctrl flag, Alt flag and key code separated by apostrophes.
            // That example means Ctrl only with key 83, giving code 8301.
            var parts = key.Split('\'');
            if (parts.Count() != 3)
            {
                Log.Append(Log.Severity.Critical, "Key did not fit form t/f't/f'key was: " + key);
                return null;
            }
            int nbr;
            var success = int.TryParse(parts[2], out nbr);
            if (!success)
            {
                Log.Append(Log.Severity.Critical, "Int was not parsable for key: " + key);
                return null;
            }
            else
            {
                // Only an exact lower-case "t" turns a modifier on; anything else leaves it off.
                var combo = new KeyCombo(parts[0] == "t", parts[1] == "t", nbr, tag);
                var code = combo.GetCode();
                if (_mapCombos.ContainsKey(code)) _mapCombos[code] = combo;
                else _mapCombos.Add(code, combo);
                return combo;
            }
        }


    }

    public class KeyCombo
    {

        private readonly bool _mod1;
        private readonly bool _mod2;
        private readonly int _key;
        private readonly string _tag;
        public KeyCombo(bool mod1, bool mod2, int key, String tag)
        {
            _mod1 = mod1;
            _mod2 = mod2;
            _key = key;
            _tag = tag;
        }

        public String GetTag()
        {
            return _tag;
        }

        public Int32 GetCode()
        {
            var ans = _key * 100;
            if (_mod1) ans++;
            if (_mod2) ans += 10;
            return ans;
        }

        public string PrettyPrint()
        {
            string ans = "";
            // Builds the display text from the translated modifier names and KeysConverter's name
            // for the key, joined with "+".
            if (_mod1) ans = LanguageHandling.Translate("Ctrl");
            if (_mod2)
            {
                if (string.IsNullOrWhiteSpace(ans)) ans = LanguageHandling.Translate("Alt");
                else ans = ans + "+" + LanguageHandling.Translate("Alt");
            }

            KeysConverter kc = new KeysConverter();
            var actual = kc.ConvertToString(_key);
            if (string.IsNullOrWhiteSpace(ans)) ans = actual;
            else ans = ans + "+" + actual;

            return ans;
        }
    }

    

}

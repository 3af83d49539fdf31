using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.Windows.Input;

namespace Sellaza.Epayment.Common.Module
{
    /// <summary>
    /// This Class helps to deal with short cuts. If a short cut binds a function, it can be either verified, if the gesture was already used somewhere or can deliver a bulk of used keygestures
    /// </summary>
    public static class ShortCutManager
    {
        /// <summary>
        /// Defines, the main window. This needs to be executed in MCC
        /// </summary>
        /// <param name="toWindow"></param>
        public static void SetMainWindow(Window toWindow)
        {
            // Shortcuts added before this call are not registered, so it must run before any
            // module adds shortcuts.
            mainWindow = toWindow;
        }
        private static List<ShortCutPair> ShortCuts = new List<ShortCutPair>();

        //This window needs to be set by MCC
        private static Window mainWindow = null;

        /// <summary>
        /// Implementation for shortcut with ModuleFunctionItem
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="moduleFunctionItem"></param>
        /// <param name="key"></param>
        public static void AddShortCut(Guid Id, ModuleFunctionItem moduleFunctionItem, KeyGesture key)
        {
            // The duplicate check is done on the Id, not on the key gesture, so reusing the same
            // gesture under another Id is not rejected here.
            if (Contains(Id)) throw new ArgumentException(string.Format("The key {1}-{0} was already assigned before.", key.Key.ToString(), key.Modifiers.ToString()));
            AddShortCut(Id, new DelegateCommand<ModuleFunctionItemMenu>((ModuleFunctionItemMenu param) =>
            {
                // The command parameter is ignored and the captured item is executed directly; the
                // returned task is not awaited.
                ModuleFunctionItem.Execute(moduleFunctionItem);
            }), key);
        }

        /// <summary>
        /// Implementation for shortcut with Command-Binding
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="command"></param>
        /// <param name="key"></param>
        public static void AddShortCut(Guid Id, ICommand command, KeyGesture key)
        {
            KeyBinding keyBinding = new KeyBinding(command, key);
            // Without a main window the binding is neither attached nor recorded.
            if (mainWindow != null)
            {
                mainWindow.InputBindings.Add(keyBinding);
                ShortCuts.Add(new ShortCutPair(Id, key, command));
            }
        }

        /// <summary>
        /// Returns all Keys that are bound to the shortcuts-ID
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static List<KeyGesture> GetShortCuts(Guid Id)
        {
            var result = ShortCuts.Where(s => s.Id == Id).Select(s => s.ShortCutKey);
            return result.ToList();
        }

        /// <summary>
        /// Verifies if a given KeyGesture was already used before
        /// </summary>
        /// <param name="ShortCut"></param>
        /// <returns></returns>
        private static bool Contains(KeyGesture ShortCut)
        {
            // KeyGesture is compared by reference, so two separately created gestures with the
            // same key and modifiers do not match.
            return ShortCuts.Exists(s => s.ShortCutKey==ShortCut);
        }

        /// <summary>
        /// Verifies if a given Keygesture already exists
        /// </summary>
        /// <param name="key"></param>
        /// <param name="modifier"></param>
        /// <returns></returns>
        private static bool Contains(Key key, ModifierKeys modifier)
        {
            return Contains(new KeyGesture(key, modifier));
        }

        /// <summary>
        /// Verifies for a shortcut's ID
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        private static bool Contains(Guid Id)
        {
            return ShortCuts.Exists(s => s.Id==Id);
        }

        /// <summary>
        /// Pairs a shortcut's ID with its key gesture and command
        /// </summary>
        private class ShortCutPair
        {
            public Guid Id { get; set; }
            public KeyGesture ShortCutKey { get; set; }
            public ICommand command { get; set; }

            public ShortCutPair(Guid Id, Key key, ModifierKeys modifier, ICommand command)
            {
                this.Id = Id;
                ShortCutKey = new KeyGesture(key, modifier);
                this.command = command;
            }

            public ShortCutPair(Guid Id, KeyGesture keyGesture, ICommand command)
            {
                this.Id = Id;
                ShortCutKey = keyGesture;
                this.command = command;
            }
        }
    }
}

/*
 * Declares a parameterless callback used for language-change notifications.
 */
using UnityEngine;

public delegate void LanguageChangeHandler();

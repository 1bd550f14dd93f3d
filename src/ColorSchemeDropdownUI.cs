/*
 * Fills a UI dropdown with one text entry per ColorScheme object found in the loaded scene,
 * labelled with its Name; the Options value passed in is not read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorSchemeDropdownUI : StoreConsumer<Options> {
    
    public Dropdown Dropdown;

    public override void InitializeStore(Options options) {
        Dropdown.ClearOptions();
        var optionDataList = new List<Dropdown.OptionData>();
        foreach (ColorScheme colorScheme in GameObject.FindObjectsOfType<ColorScheme>()) {
            Dropdown.OptionData optionData = new Dropdown.OptionData();
            optionData.text = colorScheme.Name;
            optionDataList.Add(optionData);
        }

        Dropdown.AddOptions(optionDataList);
    }
}

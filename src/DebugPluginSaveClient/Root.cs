/*
 * Debug menu scene that wires UI buttons to a PluginClientSave. Save stores the input field's
 * text, and both Save and Delete reload afterwards, so the label shows what storage now holds.
 */
using UnityEngine;

namespace DebugPluginSaveClient
{
    public class Root : Game.RootMenuSceneRoot
    {
        [SerializeField]
        UIInput _inputField;

        [SerializeField]
        UILabel _labelLoad;

        PluginClientSave _pluginClientSave = new PluginClientSave();

        public void Save()
        {
            _pluginClientSave.SetString(_inputField.value);

            //セーブ
            _pluginClientSave.Save();
            Load();
        }

        public void Load()
        {
            _pluginClientSave.Load();
            _labelLoad.text = _pluginClientSave.GetString();
        }

        public void Delete()
        {
            _pluginClientSave.Delete();
            Load();
        }
    }
}

using System;


 [System.SerializableAttribute]
 public class SerializedSettingsConfigParent
 {
   private SerializedSettingsConfig settingsConfig;

   /// <summary>
   /// Named MonoBehaviour so the YAML has the root key of a Unity asset.
   /// </summary>
   public SerializedSettingsConfig MonoBehaviour { get => settingsConfig; set => settingsConfig = value; }
 }

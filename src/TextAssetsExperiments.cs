using UnityEngine;
using System.IO; // save and load 

public class TextAssetsExperiments : MonoBehaviour {

	void InitXMLFile (string xmlName) {

		// Use Application.persistentDataPath for read/write operations
		// Use Application.streamingAssetsPath for read-only operations
		// Different systems has different folder structure
		// Ex: in PC, persistentDataPath locate in AppData/{COMPANY_NAME}/{MAP_GENERATOR_UPDATED}
		// streamingAssetsPath reference: {PROJECT_NAME/Assets/StreamingAssets/} same as Resources folder in real build. Need to be copy manually into StreamingAssets
		string newPath = Path.Combine (Application.persistentDataPath, xmlName);
		string backupPath = Path.Combine (Application.streamingAssetsPath, xmlName);

		// copy file from streamingAssetPats to the persistentPath; this is done if the file does not extis; or the streamingAssets if modified later than the persistent file
		if (!File.Exists (newPath) || File.GetLastWriteTimeUtc(backupPath) > File.GetLastWriteTimeUtc(newPath)) {
			// A URL-style path such as an archive path cannot be read through File, so it is
			// fetched with WWW instead.
			if (backupPath.Contains ("://")) {
				WWW www = new WWW (backupPath);
				// This busy-waits on the main thread until the download finishes.
				while (!www.isDone) {
					continue;
				}

				if (string.IsNullOrEmpty (www.error)) {
					File.WriteAllBytes (newPath, www.bytes);
				} else {
					Debug.Log ("ERROR: the file DB named " + xmlName + " could not be read from the StreamingAssets Folder: " + www.error);
				}

			} else {
				if (File.Exists (backupPath)) {
					File.Copy (backupPath, newPath, true);
				} else {
					Debug.Log ("ERROR: the file DB named " + xmlName + " doesn't exist in the StreamingAssets Folder, please copy it there.");
				}
			}

		}
	}
}

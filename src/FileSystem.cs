using UnityEngine;
using System.IO;
using System.Collections;

public class FileSystem : MonoBehaviour
{
	public FileSystem()
	{}
	
	// Write data to file
	// Usually writing to txt file
	// Each line will be an item in array
	public static void WriteFile(string filepathIncludingFileName, ArrayList contentList)
	{
		// Creates or overwrites the file. Each item must be a string and becomes one line.
		StreamWriter streamWriter = new StreamWriter(filepathIncludingFileName);

        foreach (string flag in contentList)
        {
            streamWriter.WriteLine(flag);
        }

		streamWriter.Flush();
		streamWriter.Close();
	}
	
	// Read data from file
	// Usually reading txt file
	public static ArrayList ReadFile(string filepathIncludingFileName)
	{
		ArrayList flags = new ArrayList();
		
		// Lines come back without line endings. An empty file gives an empty list.
		var sr = File.OpenText(filepathIncludingFileName);
		string input = string .Empty ;
		while (true)
		{
			// each line
			input = sr.ReadLine();
			if (input == null)
			{
			    break;
			}
			
			// adding to temporary storage, waiting to return
			flags.Add(input);
		}
		sr.Close();
		
		return flags;
	}
}

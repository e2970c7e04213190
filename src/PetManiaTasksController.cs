/*
 * Keeps a saved list of per-pet tasks, each naming a pet and two required props, in a JSON file
 * under the app's persistent data path. GetTasksList loads the file into the static
 * currentTaskList and turns each entry into TaskData by looking names up in the pet and prop
 * catalogs. It then sorts by pet ID with Tiki first. If the load fails or every task is completed,
 * it builds one fresh task per catalog pet with random props, saves it and loads again.
 * CompleteTask and PetCompleted edit entries in currentTaskList, write the whole list back and
 * bump a treated-pet counter kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;

public class PetManiaTasksController
{
    public class TaskData
    {
        public int taskId;
        public PetData petData;
        public PetProp req1;
        public PetProp req2;
        public bool completed;
    }

    /// <summary>
    /// Raw JSON entries from the last load or generation, and the copy that gets edited and saved;
    /// the TaskData objects handed out are separate and do not write back.
    /// </summary>
    static List<JsonData> currentTaskList;

    static string filePath
    {
        get
        {
            return Application.persistentDataPath + "/petManiaTasks.json";
        }
    }


    static bool LoadFromJsonPath(string path)
    {
        // Reset before any check, so a failed load leaves an empty list rather than stale entries.
        currentTaskList = new List<JsonData>();

        //Validate that path is valid
        if (!File.Exists(path))
        {
            return false;
        }

        //Read from file to get string
        string textAsset = null;
        try
        {
            textAsset = File.ReadAllText(path);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error reading from product file:" + ex.Message);
            return false;
        }

        if (textAsset == null)
        {
            Debug.LogError("Error loading data at: " + path);
            return false;
        }

        return LoadFromJsonTxt(textAsset);
    }

    static bool LoadFromJsonTxt(string txt)
    {
        JsonData jd;
        try
        {
            jd = JsonMapper.ToObject(txt);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error parsing json file: " + ex.Message);
            return false;
        }

        //jd is the json object
        if (jd == null)
        {
            Debug.LogError("Error parsing json file");
            return false;
        }

        JsonData jdListArray;
        try
        {
            // Any exception while reading TaskList is logged and counts as a failed load.
            jdListArray = jd["TaskList"];
            jdListArray.SetJsonType(JsonType.Array);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error parsing json file: " + ex.Message);
            return false;
        }

        for (int i = 0; i < jdListArray.Count; i++)
        {
            currentTaskList.Add(jdListArray[i]);
        }

        return true;
    }

    public static List<TaskData> GetTasksList()
    {
        List<TaskData> taskList = new List<TaskData>();

        if (LoadFromJsonPath(filePath))
        {
            for (int i = 0; i < currentTaskList.Count; i++)
            {
                // The explicit casts expect taskId as an int, the three names as strings and
                // completed as a bool.
                int id = (int)currentTaskList[i]["taskId"];
                string petName = (string)currentTaskList[i]["petName"];
                string req1Name = (string)currentTaskList[i]["req1Name"];
                string req2Name = (string)currentTaskList[i]["req2Name"];
                bool completed = (bool)currentTaskList[i]["completed"];

                TaskData task = new TaskData();
                task.taskId = id;
                // Find returns null when no catalog entry matches the saved name.
                task.petData = PetDataCatalog.Instance.petData.Find(x => x.petName == petName);
                task.req1 = PetPropCatalog.Instance.propData.Find(x => x.FileName == req1Name);
                task.req2 = PetPropCatalog.Instance.propData.Find(x => x.FileName == req2Name);
                task.completed = completed;

                taskList.Add(task);
            }

            // Orders by pet ID ascending, then moves the pet named Tiki to the front.
            taskList.Sort((x, y) => { return x.petData.ID < y.petData.ID ? -1 : 1; });
            TaskData tiki = taskList.Find(x => x.petData.petName == "Tiki");
            taskList.Remove(tiki);
            taskList.Insert(0, tiki);

            // An empty list also counts as all completed.
            bool allCompleted = taskList.TrueForAll(x => x.completed == true);

            if (!allCompleted)
            {
                return taskList;
            }
        }

        // Reached when loading fails or every task is done, so finishing all tasks starts a fresh
        // round.
        return GenerateRandomTasksList();
    }

    static List<TaskData> GenerateRandomTasksList()
    {
        // Old entries are dropped; ids are catalog indexes, e.g. the third catalog pet gets taskId
        // 2 even if sorting by pet ID later moves it.
        currentTaskList.Clear();

        List<PetData> availablePets = PetDataCatalog.Instance.petData;

        for (int i = 0; i < availablePets.Count; i++)
        {
            JsonData taskJson = new JsonData();
            List<PetProp> propsRandoms = PetPropCatalog.GetRandomDecoration();

            taskJson["taskId"] = (long)i;
            taskJson["petName"] = availablePets[i].petName;
            taskJson["req1Name"] = propsRandoms[0].FileName;
            taskJson["req2Name"] = propsRandoms[1].FileName;
            taskJson["completed"] = false;

            currentTaskList.Add(taskJson);
        }

        // Saving before calling GetTasksList lets the new round be read back from the file, so the
        // caller gets it resolved and sorted like a loaded list.
        SaveCurrentTaskList();

        return GetTasksList();
    }

    static List<PetData> GetAvailablePetsData()
    {
        List<PetData> availablePets = new List<PetData>();

        foreach (PetData currPet in PetDataCatalog.Instance.petData)
        {
            if (currPet.isPremium && !currPet.isPurchased) continue;
            else
            {
                availablePets.Add(currPet);
                Debug.Log("Adding pet:" + currPet.name);
            }
        }

        availablePets.Sort((x, y) => { return (UnityEngine.Random.value < 0.5f ? -1 : 1); });

        //The	list	order	should	be	randomized	every	time	the	player	start	the	mode;	
        return availablePets;
    }

    public static void CompleteTask(int id)
    {
        // A first call loads or generates the list, so the lookup below has entries to search.
        if(currentTaskList == null)
        {
            GetTasksList();
        }

        (currentTaskList.Find(x => (int)x["taskId"] == id))["completed"] = true;
        // Writes the whole list, with the entry whose taskId matches now marked completed, back to
        // the file before counting the treated pet.
        SaveCurrentTaskList();
        IncreasePetManiaCounter();
    }

    public static void PetCompleted(int id)
    {
        if(currentTaskList == null)
        {
            GetTasksList();
        }

        // Unlike CompleteTask, this keeps the task open and rerolls its two required props, so the
        // pet asks for a new pair next time; both methods bump the same counter.
        JsonData task = currentTaskList.Find(x => (int)x["taskId"] == id);
        List<PetProp> propsRandoms = PetPropCatalog.GetRandomDecoration();
        task["req1Name"] = propsRandoms[0].FileName;
        task["req2Name"] = propsRandoms[1].FileName;
        SaveCurrentTaskList();

        IncreasePetManiaCounter();
    }

    public static int GetTreatedPets()
    {
        // Count of treated pets kept across sessions; 0 before any is recorded.
        return PlayerPrefs.GetInt("PetManiaTreatedPets", 0);
    }

    static void IncreasePetManiaCounter()
    {
        // Read, add one and write back, e.g. a stored 4 becomes 5.
        PlayerPrefs.SetInt("PetManiaTreatedPets", GetTreatedPets() + 1);
    }

    static void SaveCurrentTaskList()
    {
        // Rebuilds the shape LoadFromJsonTxt expects: an object whose TaskList key holds the array
        // of entries.
        JsonData root = new JsonData();
        JsonData jdListArray = new JsonData();

        jdListArray.SetJsonType(JsonType.Array);

        for (int i = 0; i < currentTaskList.Count; i++)
        {
            jdListArray.Add(currentTaskList[i]);
        }

        root["TaskList"] = jdListArray;

        SaveJsonData(filePath, root);
    }

    static void SaveJsonData(string filePath, JsonData json)
    {
        // Replaces the file's contents on each save; IO exceptions are not caught here.
        File.WriteAllText(filePath, json.ToJson());
    }
}

/*
 * Keeps one SqliteAccess per .db file name in a shared map, built from the persistent data folder.
 * Init must run first: it sets the folder path that AddDB prefixes to each name, creates the
 * folder if needed, and registers every existing .db file in it. Lookups, removal and release all
 * go through the same dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using HappyEngine.Base;

//自定义的管理类
[LuaWhiteList]
public class SqliteManager : SingletonMonoBehaviour<SqliteManager>
{
    public string dbFolderPath;

    [LuaExportWhiteList]
    public override void Init()
    {
        //存放数据库的文件夹路径
        dbFolderPath = Application.persistentDataPath + "/SQLiteDB/";
        if (!Directory.Exists(dbFolderPath))
        {
            Directory.CreateDirectory(dbFolderPath);
        }

        //获取.db文件，创建SqliteAccess，addDB到map中
        foreach (var p in Directory.GetFiles(dbFolderPath))
        {
            if (p.EndsWith(".db"))
            {
                AddDB(Path.GetFileName(p));
            }
        }
    }

    [LuaExportWhiteList]
    public void AddDB(string dbName)
    {
        // A name already in the map is ignored, so repeated Init calls keep the first connection.
        if (dbMap.ContainsKey(dbName))
        {
            return;
        }

        var dbPath = dbFolderPath + dbName;
        SqliteAccess dataAccess = new SqliteAccess("URI=file:" + dbPath, dbName);
        dbMap[dbName] = dataAccess;
    }

    [LuaExportWhiteList]
    public SqliteAccess GetDataAccess(string dbName)
    {
        if (dbMap.ContainsKey(dbName))
        {
            return dbMap[dbName];
        }
        else
        {
            Debug.LogError("Database [" + dbName + "] has not created or loaded.");
            // Unknown names yield null, so callers must check before use.
            return null;
        }
    }

    //在内存层面移除DB
    private void RemoveSqliteDB(string dbName)
    {
        if (dbMap.ContainsKey(dbName))
        {
            dbMap[dbName].CloseSqlConnection();
            dbMap.Remove(dbName);
        }
        else
        {
            Debug.LogWarning(dbName + " is not connecting.");
        }
    }
    
    [LuaExportWhiteList]
    public void ReleaseDBConnections()
    {
        foreach (var db in dbMap)
        {
            db.Value.CloseSqlConnection();
        }

        // After clearing, GetDataAccess fails for every name until AddDB or Init runs again.
        dbMap.Clear();
    }
    

    public Dictionary<string, SqliteAccess> dbMap = new Dictionary<string, SqliteAccess>();
}

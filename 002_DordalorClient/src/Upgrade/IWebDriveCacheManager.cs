/*
 * Gives disposable access to a cached item database, with calls to check that it exists, list
 * every item and delete one by ID.
 */
using System;
using System.Collections.Generic;

namespace Dordalor.Client.Upgrade
{
  public interface IWebDriveCacheManager : IDisposable
  {
    bool DatabaseExists { get; }

    string RootFolderPath { get; }

    ICollection<WebDriveItem> FindAllItems();

    void DeleteItem(long id);
  }
}

/*
 * Holds a private, empty in-memory stream created at construction.
 */
using System.IO;
using UnityEngine;

public class DataParser
{
    private MemoryStream stream;

    public DataParser()
    {
        stream = new MemoryStream();
    }
}

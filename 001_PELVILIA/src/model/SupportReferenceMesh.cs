/*
 * Loads a fixed set of support-structure reference meshes into TopoModel instances from STL byte
 * arrays held as static fields of SupportStructure: a mark, large, medium and small heads and
 * tails, a body and a foot. The constructor imports the arrays one after another through a single
 * MeshIOStl reader and shrinks each head's bounding box right after its import. An exception at
 * any step silently stops the remaining imports, so later models stay as constructed. A private
 * helper produces the SupportStructure source those arrays come from by dumping eight STL files as
 * C# byte-array literals.
 */
using System;
using System.IO;
using System.Text;

using PELVILIA;
using PELVILIA.MeshInOut;
using PELVILIA.model.geom;

/*
SupportReferenceMesh.Head.L
SupportReferenceMesh.Head.M
SupportReferenceMesh.Head.S
SupportReferenceMesh.Foot
SupportReferenceMesh.Tail.L
SupportReferenceMesh.Tail.M
SupportReferenceMesh.Tail.S
SupportReferenceMesh.Mark
 */

namespace PELVILIA.model
{
  public class SupportReferenceMesh
  {
    public SupportReferenceMesh.HeadSet Head = new HeadSet();
    public SupportReferenceMesh.TailSet Tail = new TailSet();

    /// <summary>
    /// Each model is created up front so importByteArray has a target. The read-only properties
    /// below keep the reference fixed, though the contents stay mutable.
    /// </summary>
    private TopoModel _body = new TopoModel();
    private TopoModel _foot = new TopoModel();
    private TopoModel _mark = new TopoModel();

    public TopoModel Body
    {
      get
      {
        return this._body;
      }
    }

    public TopoModel Foot
    {
      get
      {
        return this._foot;
      }
    }

    public TopoModel Mark
    {
      get
      {
        return this._mark;
      }
    }

    public SupportReferenceMesh()
    {
      try
      {
        MeshIOStl meshIoStl = new MeshIOStl();
        meshIoStl.importByteArray(ref SupportStructure.support_mark_stl, this.Mark, null);
        meshIoStl.importByteArray(ref SupportStructure.l_touch_sup_head_stl, this.Head.L, null);
        // Insets the large head's box by 3 on every side of every axis. A box from (0,0,0) to
        // (10,10,10) becomes (3,3,3) to (7,7,7).
        this.Head.L.boundingBox.maxPoint.x -= 3.0;
        this.Head.L.boundingBox.maxPoint.y -= 3.0;
        this.Head.L.boundingBox.maxPoint.z -= 3.0;
        this.Head.L.boundingBox.minPoint.x += 3.0;
        this.Head.L.boundingBox.minPoint.y += 3.0;
        this.Head.L.boundingBox.minPoint.z += 3.0;
        meshIoStl.importByteArray(ref SupportStructure.m_touch_sup_head_stl, this.Head.M, null);
        this.Head.M.boundingBox.maxPoint.x -= 3.0;
        this.Head.M.boundingBox.maxPoint.y -= 3.0;
        this.Head.M.boundingBox.maxPoint.z -= 3.0;
        this.Head.M.boundingBox.minPoint.x += 3.0;
        this.Head.M.boundingBox.minPoint.y += 3.0;
        this.Head.M.boundingBox.minPoint.z += 3.0;
        meshIoStl.importByteArray(ref SupportStructure.s_touch_sup_head_stl, this.Head.S, null);
        // The small head is inset unevenly: by 4 in x and y but by 2 in z. A z extent of 0 to 10
        // becomes 2 to 8.
        this.Head.S.boundingBox.maxPoint.x -= 4.0;
        this.Head.S.boundingBox.maxPoint.y -= 4.0;
        this.Head.S.boundingBox.maxPoint.z -= 2.0;
        this.Head.S.boundingBox.minPoint.x += 4.0;
        this.Head.S.boundingBox.minPoint.y += 4.0;
        this.Head.S.boundingBox.minPoint.z += 2.0;
        // Body and Foot are filled from the same foot array, so they start identical but are
        // separate models.
        meshIoStl.importByteArray(ref SupportStructure.support_foot_stl, this.Body, null);
        meshIoStl.importByteArray(ref SupportStructure.support_foot_stl, this.Foot, null);
        meshIoStl.importByteArray(ref SupportStructure.l_touch_sup_tail_stl, this.Tail.L, null);
        meshIoStl.importByteArray(ref SupportStructure.m_touch_sup_tail_stl, this.Tail.M, null);
        meshIoStl.importByteArray(ref SupportStructure.s_touch_sup_tail_stl, this.Tail.S, null);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Writes one public static byte[] field per name, called name plus "_stl", which matches the
    /// fields the constructor reads.
    /// </summary>
    private void transSTL2Arr()
    {
      string[] shapeNames = new string[8]
      {
        "support_mark",
        "l_touch_sup_head",
        "m_touch_sup_head",
        "s_touch_sup_head",
        "support_foot",
        "l_touch_sup_tail",
        "m_touch_sup_tail",
        "s_touch_sup_tail"
      };
      // The path is relative to the working directory, and FileMode.Create overwrites any existing
      // file.
      FileStream fileStream = new FileStream("..\\..\\model\\SupportStructure.cs", FileMode.Create, FileAccess.Write);
      byte[] header = new UTF8Encoding(true).GetBytes("namespace PELVILIA.model{\npublic class SupportStructure{\n");
      fileStream.Write(header, 0, header.Length);
      foreach (string name in shapeNames)
      {
        FileStream input = System.IO.File.OpenRead(name + ".stl");
        BinaryReader binaryReader = new BinaryReader(input);
        // The declared length is the file's byte count, so a 684-byte STL yields "new byte[684]{".
        byte[] arrayStart = new UTF8Encoding(true).GetBytes("public static byte[] " + name + "_stl = new byte[" + input.Length + "]{");
        fileStream.Write(arrayStart, 0, arrayStart.Length);
        binaryReader.BaseStream.Position = 0L;
        while (binaryReader.BaseStream.Position != binaryReader.BaseStream.Length)
        {
          // Each byte is written in decimal followed by a comma. The trailing comma after the last
          // element is legal in a C# array initializer.
          byte[] byteText = new UTF8Encoding(true).GetBytes(string.Concat(binaryReader.ReadByte(), ","));
          fileStream.Write(byteText, 0, byteText.Length);
        }
        byte[] arrayEnd = new UTF8Encoding(true).GetBytes("};\n");
        fileStream.Write(arrayEnd, 0, arrayEnd.Length);
        input.Close();
        binaryReader.Close();
      }
      // Closes the class and namespace braces opened by the header.
      byte[] footer = new UTF8Encoding(true).GetBytes("}}");
      fileStream.Write(footer, 0, footer.Length);
      fileStream.Close();
    }

    /// <summary>
    /// Groups the large, medium and small head models, which the outer constructor fills.
    /// </summary>
    public class HeadSet
    {
      private TopoModel _l = new TopoModel();
      private TopoModel _m = new TopoModel();
      private TopoModel _s = new TopoModel();

      public TopoModel L
      {
        get
        {
          return this._l;
        }
      }

      public TopoModel M
      {
        get
        {
          return this._m;
        }
      }

      public TopoModel S
      {
        get
        {
          return this._s;
        }
      }
    }

    /// <summary>
    /// Tail counterpart of HeadSet. Its bounding boxes are left as imported.
    /// </summary>
    public class TailSet
    {
      private TopoModel _l = new TopoModel();
      private TopoModel _m = new TopoModel();
      private TopoModel _s = new TopoModel();

      public TopoModel L
      {
        get
        {
          return this._l;
        }
      }

      public TopoModel M
      {
        get
        {
          return this._m;
        }
      }

      public TopoModel S
      {
        get
        {
          return this._s;
        }
      }
    }
  }
}

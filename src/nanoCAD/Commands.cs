/*
 * Two commands sample a selected closed curve at equal arc-length steps and write the points to a
 * plain text file. Each command prompts for an entity and a step length, opens the curve read-only
 * in a transaction, then writes a header line, the point count and one X/Y line per sample. The
 * two commands differ only in the default step and the output folder, and the Z coordinate is
 * dropped.
 */
using HostMgd.ApplicationServices;
using HostMgd.EditorInput;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.IO;

namespace NortaBex.nanoCAD
{
    public class Commands
    {
        [CommandMethod("SHP_EDU")]
        public void SHP_EDU()
        {
            // Default step, shown in brackets in the prompt and kept whenever the number prompt
            // does not return OK.
            double step = 1.0;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            PromptEntityOptions peo = new PromptEntityOptions("Select closed curve");
            PromptEntityResult per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
                return;

            string msg = string.Format("Enter step length [{0}]", step);
            PromptDoubleOptions pdo = new PromptDoubleOptions(msg);
            pdo.AllowNegative = false;
            // Zero and negative input are rejected, so a step the user enters is positive and the
            // sampling loop below always advances.
            pdo.AllowZero = false;
            PromptDoubleResult pdr = ed.GetDouble(pdo);
            if (pdr.Status == PromptStatus.OK)
                step = pdr.Value;

            using(Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The cast yields null for a selected entity that is not a curve, so that case
                // gets a message instead of an exception.
                Curve crv = tr.GetObject(per.ObjectId, OpenMode.ForRead) as Curve;
                if (crv == null)
                {
                    ed.WriteMessage("Not a curve");
                    return;
                }
                if (!crv.Closed)
                {
                    ed.WriteMessage("Curve is not closed");
                    return;
                }

                string fname = @"c:\NortaBex\Edu\Shapes\cad.shp";
                StreamWriter sw = new StreamWriter(fname);
                // Distance from the start to the end parameter is the full perimeter of the closed
                // curve.
                double len = crv.GetDistanceAtParameter(crv.EndParam);
                // The count matches the loop. A length of 10.3 with step 1 gives 11, for positions
                // 0 through 10. A length of 10 gives 10, so the end point, which equals the start
                // on a closed curve, is not written twice.
                int size= (int)Math.Ceiling(len / step);
                sw.WriteLine("shp");
                sw.WriteLine(size);
                double pos = 0.0;
                while (pos < len)
                {
                    Point3d pt = crv.GetPointAtDist(pos);
                    // Each point is one line holding X and Y in E format with six decimals,
                    // separated by a tab.
                    sw.WriteLine("{0:E}\t{1:E}", pt.X, pt.Y);
                    pos += step;
                }
                sw.Close();
                ed.WriteMessage("SHP file saved to " + fname);
            }
        }

        [CommandMethod("SHP_PRO")]
        public void SHP_PRO()
        {
            // This default is finer than the one in SHP_EDU; apart from the output folder, the
            // rest of the command is the same.
            double step = 0.5;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            PromptEntityOptions peo = new PromptEntityOptions("Select closed curve");
            PromptEntityResult per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
                return;

            string msg = string.Format("Enter step length [{0}]", step);
            PromptDoubleOptions pdo = new PromptDoubleOptions(msg);
            pdo.AllowNegative = false;
            pdo.AllowZero = false;
            PromptDoubleResult pdr = ed.GetDouble(pdo);
            if (pdr.Status == PromptStatus.OK)
                step = pdr.Value;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Curve crv = tr.GetObject(per.ObjectId, OpenMode.ForRead) as Curve;
                if (crv == null)
                {
                    ed.WriteMessage("Not a curve");
                    return;
                }
                if (!crv.Closed)
                {
                    ed.WriteMessage("Curve is not closed");
                    return;
                }

                string fname = @"c:\NortaBex\Pro\Shapes\cad.shp";
                StreamWriter sw = new StreamWriter(fname);
                double len = crv.GetDistanceAtParameter(crv.EndParam);
                int size = (int)Math.Ceiling(len / step);
                sw.WriteLine("shp");
                sw.WriteLine(size);
                double pos = 0.0;
                while (pos < len)
                {
                    Point3d pt = crv.GetPointAtDist(pos);
                    sw.WriteLine("{0:E}\t{1:E}", pt.X, pt.Y);
                    pos += step;
                }
                sw.Close();
                ed.WriteMessage("SHP file saved to " + fname);
            }
        }
    }
}

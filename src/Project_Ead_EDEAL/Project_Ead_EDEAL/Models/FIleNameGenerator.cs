using System.IO;
using System.Linq;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class FIleNameGenerator
    {
        /// <summary>
        /// The counter is stored as text in fileName. A missing file starts at 0, so the first call
        /// returns user_file_id_1.
        /// </summary>
        public static string GenerateFileName(string fileName)
        {
            if (File.Exists(fileName) == false)
            {
                FileStream FStream = new FileStream(fileName, FileMode.Create);
                StreamWriter SW = new StreamWriter(FStream);
                SW.WriteLine("0");
                SW.Close();
                FStream.Close();
            }
            //read from file.
            FileStream FS = new FileStream(fileName, FileMode.Open);
            StreamReader SR = new StreamReader(FS);
            string str = SR.ReadLine();
            //str is a string which contains your number.The number will be in string format so it needs to
            //converted into int

            int number = int.Parse(str);
            number = number + 1;
            // The reader must be closed before the delete below, since an open handle makes the
            // delete fail.
            SR.Close();
            FS.Close();

            //The File will be deleted and Created Again
            File.Delete(fileName);
            FileStream FS2 = new FileStream(fileName, FileMode.Create);
            StreamWriter SW2 = new StreamWriter(FS2);
            SW2.WriteLine(number);
            SW2.Close();
            FS2.Close();

            string outnumber = "user_file_id_" + number;

            return outnumber;
        }
    }
}

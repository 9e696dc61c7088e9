using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SetupSabre
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Any exception from copying skips registration.
                CopyFile();

                var psi = new ProcessStartInfo("cmd", "/c regsvr32 COMuxCSAPI.dll");
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                Process process = new Process();
                process.StartInfo = psi;
                process.Start();
                Console.WriteLine(process.StandardOutput.ReadToEnd());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        
        static void CopyResource()
        {
            var arrResFiles = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            byte[] data = new byte[8192];
            foreach (var resFile in arrResFiles)
            {
                //Get Resource File
                Stream readStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resFile);
                FileStream writeStream = new FileStream(@"D:\CCSAPI.dll", FileMode.Create, FileAccess.ReadWrite);

                ReadWriteStream(readStream, writeStream);
            }
        }
        //Write File;
        static void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            int length = 256;
            Byte[] buffer = new Byte[length];
            int bytesRead = readStream.Read(buffer, 0, length);
            // Read returns 0 only at end of stream; shorter reads write just bytesRead bytes.
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead);
                bytesRead = readStream.Read(buffer, 0, length);
            }
            readStream.Close();
            writeStream.Flush();
            writeStream.Close();
        }
        //Copy From Lib folder to system directories
        static void CopyFile()
        {
            string applicationStartupPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string pathLib = applicationStartupPath + @"\Lib\";
            // Both files are checked before anything is copied, so a missing config file stops the
            // run before the system folder is touched.
            bool isExists = File.Exists(pathLib + "Libs.txt") && File.Exists(pathLib + "csapi.cfg");
            if (!isExists)
            {
                throw new Exception("Can not locate file Libs.txt");
            }
            string[] arrInfoLib = File.ReadAllLines(pathLib + "Libs.txt");
            foreach (var item in arrInfoLib)
            {
                // Only empty lines are skipped; a line of spaces still reaches the split and
                // fails.
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }
                string fileNameLib = string.Empty;
                try
                {
                    // Only the text between the first and second '=' is used, so "Lib1=foo.dll"
                    // gives "foo.dll" and "a=b=c" gives "b". A line with no '=' fails here and is
                    // reported as a format error.
                    fileNameLib = item.Split('=')[1];
                }
                catch (Exception)
                {
                    throw new Exception("File is invalid format.");
                }

                isExists = File.Exists(pathLib + fileNameLib);
                if (!isExists)
                {
                    throw new Exception("Can not locate lib file :" + fileNameLib);
                }
                // Overwrites existing files. Copies run in list order, so a failure partway leaves
                // the earlier copies in place.
                File.Copy(pathLib + fileNameLib, Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\" + fileNameLib, true);
            }
            File.Copy(pathLib + "csapi.cfg", Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\" + "csapi.cfg", true);
        }
    }


}

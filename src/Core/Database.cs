using System;
using System.IO;
using SQLite;
using Android.Util;

namespace Core
{
    /// <summary>
    /// Holds one connection shared by the whole app through a static property, so each new instance
    /// replaces the connection used everywhere.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// SQLite database file connection to be used in the Application.
        /// </summary>
        public static SQLiteConnection Connection
        {
            get { return connectionDB; }
            protected set { connectionDB = value; }
        }

        protected static SQLiteConnection connectionDB = null;

        public Database(String caminhoDB)
        {
            // Opens an existing file read-write only and never copies, so the file must already be
            // at this path.
            Connection = new SQLiteConnection(caminhoDB, SQLiteOpenFlags.ReadWrite, true);
        }

        public Database(String caminhoDB, Stream arquivoOrigemDB)
        {
            this.CopiarDB(caminhoDB, arquivoOrigemDB);
            // CopiarDB with a Stream opens no connection, so it is opened here after the copy.
            Connection = new SQLiteConnection(caminhoDB, true);
        }

        public Database(String caminhoDB, String caminhoOrigemDB)
        {
            this.CopiarDB(caminhoDB, caminhoOrigemDB);
            // CopiarDB with a path already opens a connection, so this second one replaces it.
            Connection = new SQLiteConnection(caminhoDB, true);
        }

        public Database(String caminhoDB, String caminhoOrigemDB, Boolean sobreescrever)
        {
            // Only replaces a file that already exists, and only then opens a new connection to it;
            // otherwise Connection keeps its previous value.
            this.SobreescreverDB(caminhoDB, caminhoOrigemDB);
        }

        public Database(String caminhoDB, Stream arquivoOrigemDB, Boolean sobreescrever)
        {
            this.SobreescreverDB(caminhoDB, arquivoOrigemDB);
        }

        #region Métodos internos da classe

        /// <summary>
        /// Copia o banco de dados de Origem para o caminho de destino, caso o banco ainda não exista neste caminho.
        /// </summary>
        /// <param name="caminhoArquivoDestino">Caminho onde o banco na origem será copiado.</param>
        /// <param name="caminhoArquivoOrigem">Caminho do banco original do aplicativo.</param>
        protected void CopiarDB(String caminhoArquivoDestino, String caminhoArquivoOrigem)
        {
            // An existing file is kept as is, so a newer bundled copy never reaches a device that
            // already has one.
            if (!File.Exists(caminhoArquivoDestino))
            {
                // Expects "/" separators; a path with no "/" makes LastIndexOf return -1 and
                // Substring throw.
                var pastaCaminho = caminhoArquivoDestino.Substring(0, caminhoArquivoDestino.LastIndexOf("/"));
                if (!Directory.Exists(pastaCaminho))
                    Directory.CreateDirectory(pastaCaminho);
                File.Copy(caminhoArquivoOrigem, caminhoArquivoDestino);
            }
            Connection = new SQLiteConnection(caminhoArquivoDestino, true);
        }

        /// <summary>
        /// Copia um arquivo de banco de dados Stream de origem para o caminho de destino, caso o banco ainda não exista neste caminho.
        /// </summary>
        /// <param name="caminhoArquivoDestino">Caminho onde o banco na origem será copiado.</param>
        /// <param name="arquivoOrigem">Branco do arquivo de origem que será copiado</param>
        protected void CopiarDB(String caminhoArquivoDestino, Stream arquivoOrigem)
        {
            // The folder is derived before the existence check, so a path with no "/" throws even
            // when the file exists.
            String caminhoPasta = caminhoArquivoDestino.Substring(0, caminhoArquivoDestino.LastIndexOf("/"));
            if (!File.Exists(caminhoArquivoDestino))
            {
                if (!Directory.Exists(caminhoPasta))
                    Directory.CreateDirectory(caminhoPasta);
                // OpenOrCreate does not truncate, but the file was just checked as missing, so it
                // starts empty.
                Stream outstream = new FileStream(caminhoArquivoDestino, FileMode.OpenOrCreate);
                byte[] buffer = new byte[1024];
                var len = buffer.Length;
                int n = 0;
                while ((n = arquivoOrigem.Read(buffer, 0, len)) > 0)
                {
                    outstream.Write(buffer, 0, n);
                }
                outstream.Flush();
                outstream.Close();
                // The source stream is closed only when a copy happens; if the file already exists
                // the caller still owns it.
                arquivoOrigem.Close();
            }
        }

        protected void SobreescreverDB(String caminhoArquivoDestino, Stream arquivoOrigem)
        {
            // Deletes and copies only when the file exists, so on first run nothing is created.
            if(File.Exists(caminhoArquivoDestino)){
                File.Delete(caminhoArquivoDestino);
                CopiarDB(caminhoArquivoDestino, arquivoOrigem);
                Connection = new SQLiteConnection(caminhoArquivoDestino, true);
            }
        }

        protected void SobreescreverDB(String caminhoArquivoDestino, String caminhoOrigemDB)
        {
            if (File.Exists(caminhoArquivoDestino))
            {
                File.Delete(caminhoArquivoDestino);
                CopiarDB(caminhoArquivoDestino, caminhoOrigemDB);
            }
        }
        #endregion
    }
}

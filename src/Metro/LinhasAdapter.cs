/*
 * Provides a ListView adapter over metro lines read from Core.Linha, sorted by name and optionally
 * re-sorted by numeric line number. Each line's code, name and number are copied into a private
 * Linha object. GetView picks the row image from the line number and shows the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Core;

namespace Metro
{
    public class LinhasAdapter : BaseAdapter
    {
        Activity activity;
        List<Linha> lstLinhas = null;

        private class Linha { 
            public long id { get; set; }
            public string nome { get; set; }
            public string numero { get; set; }
        }

        public LinhasAdapter(Activity activity)
        {
            this.activity = activity;
            CarregarLinhas();
        }

        /// <summary>
        /// Re-sorts after loading. Every Numero must parse as an unsigned integer, and numeric
        /// order puts "2" before "10", which string order would not.
        /// </summary>
        public LinhasAdapter(Activity activity, bool orderByNumero)
        {
            this.activity = activity;
            CarregarLinhas();

            if(orderByNumero)
               lstLinhas = lstLinhas.OrderBy(l => Convert.ToUInt32(l.numero)).ToList();
        }

        public override int Count
        {
            get { return lstLinhas.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// The row id is the line code, converted to a 16-bit integer during loading.
        /// </summary>
        public override long GetItemId(int position)
        {
            return lstLinhas[position].id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.LinhasItemDesign, parent, false);
            ImageView imagem = view.FindViewById<ImageView>(Resource.Id.linhaImagem);
            TextView nome = view.FindViewById<TextView>(Resource.Id.linhaNome);

            // Number "4" gets linha_amarela, "5" gets linha_lilas, and every other number falls
            // back to linha_azul.
            if (lstLinhas[position].numero.Equals("4"))
            {
                imagem.SetImageResource(Resource.Drawable.linha_amarela);
            }
            else if (lstLinhas[position].numero.Equals("5"))
            {
                imagem.SetImageResource(Resource.Drawable.linha_lilas);
            }
            else
            {
                imagem.SetImageResource(Resource.Drawable.linha_azul);
            }

            nome.Text = lstLinhas[position].nome;

            return view;
        }

        /// <summary>
        /// Replaces lstLinhas each time it is called; the constructor with orderByNumero sorts only
        /// the list loaded at construction.
        /// </summary>
        public void CarregarLinhas()
        {
            Utils.CarregarBanco(activity.ApplicationContext);

            List<Core.Linha> linhas = Core.Linha.ConsultarLinhas(ELinhaTipo.Metro).OrderBy(l => l.Nome).ToList();

            this.lstLinhas = new List<Linha>();

            for (int i = 0; i < linhas.Count; i++)
            {
                this.lstLinhas.Add(new Linha() { id = Convert.ToInt16(linhas[i].Codigo), nome = linhas[i].Nome, numero = linhas[i].Numero });
            }
        }
    }
}

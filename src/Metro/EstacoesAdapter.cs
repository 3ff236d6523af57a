/*
 * Provides a ListView adapter over station names. The constructor loads Core.Ponto stations,
 * either all of them or only the metro type depending on tipo, sorts them by the accent-free name
 * and copies each code and name into a local Estacao object. The adapter keeps the full list and a
 * current list. FiltrarEstacoes points the current list at a filtered subset or back at the full
 * list, then notifies the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Core;

namespace Metro
{
    public class EstacoesAdapter : BaseAdapter
    {
        /// <summary>
        /// The list currently shown; Count, GetItemId, getEstacao and GetView all read it.
        /// </summary>
        List<Estacao> lstEstacoes;

        /// <summary>
        /// The full loaded list. Filtering always searches this list, and an empty filter restores
        /// it.
        /// </summary>
        List<Estacao> lstEstacoesOriginal;
        List<Estacao> lstEstacoesFiltro;

        private Activity activity;
        /// <summary>
        /// Values of the tipo argument: 0 loads all stations, 1 loads only metro stations.
        /// </summary>
        private static int PARA_ONDE_VOCE_VAI = 0;
        private static int LINHAS_ESTACAO = 1;

        public class Estacao { 
            public int id { get; set; }
            public string nome { get; set; } 
        }

        public EstacoesAdapter(Activity activity, int tipo)
        {
            this.activity = activity;
            CarregarEstacoes(tipo);
        }

        public override int Count
        {
            get { return lstEstacoes.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// The row id is the station code, so item-click handlers receive the station id directly.
        /// </summary>
        public override long GetItemId(int position)
        {
            return lstEstacoes[position].id;
        }

        public Estacao getEstacao(int position)
        {
            return lstEstacoes[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses a recycled row view when the list supplies one and inflates a new one only
            // otherwise.
            View view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.EstacoesItemDesign, parent, false);
            TextView nome = view.FindViewById<TextView>(Resource.Id.lblNome);

            nome.Text = lstEstacoes[position].nome;

            return view;
        }

        public void CarregarEstacoes(int tipo)
        {
            Utils.CarregarBanco(activity.ApplicationContext);

            List<Core.Ponto> estacoes = null;

            if (tipo == PARA_ONDE_VOCE_VAI)
            {
                estacoes = (Core.Ponto.ConsultarEstacoes()).OrderBy(ponto => ponto.NomeSemAcento).ToList();
            }
            else if (tipo == LINHAS_ESTACAO)
            {
                estacoes = Core.Ponto.ConsultarEstacoes(ELinhaTipo.Metro).OrderBy(ponto => ponto.NomeSemAcento).ToList();
            }
            
            this.lstEstacoes = new List<Estacao>();

            for (int i = 0; i < estacoes.Count; i++)
            {
                // Each station code is converted to a 16-bit integer to serve as the row id.
                this.lstEstacoes.Add(new Estacao() { id = Convert.ToInt16(estacoes[i].Codigo), nome = estacoes[i].Nome });
            }

            lstEstacoesOriginal = new List<Estacao>();
            // Both fields now refer to the same list. The full list survives filtering because
            // FiltrarEstacoes assigns a new list to lstEstacoes instead of changing this one.
            lstEstacoesOriginal = lstEstacoes;
        
        }

        /// <summary>
        /// Matching is case-insensitive via invariant uppercasing, and the filter's trailing
        /// whitespace is trimmed. For example, "ala " becomes "ALA" and matches a station named
        /// "Alameda". The filter must not be null.
        /// </summary>
        public void FiltrarEstacoes(string filter)
        {
            // An empty string restores the full list without scanning it.
            if (!filter.Equals(""))
            {
                lstEstacoesFiltro = new List<Estacao>();

                foreach (var estacao in lstEstacoesOriginal)
                {
                    string name = estacao.nome.ToUpperInvariant().RemoveAccents();
                    filter = filter.ToUpperInvariant().RemoveAccents().TrimEnd();
                    if (name.Contains(filter))
                    {
                        lstEstacoesFiltro.Add(estacao);
                    }
                }
                lstEstacoes = lstEstacoesFiltro;
                NotifyDataSetChanged();
            }
            else
            {
                lstEstacoes = lstEstacoesOriginal;
                NotifyDataSetChanged();
            }
        }
    }
}

namespace Metro
{
    using Android.App;
    using Android.Content;
    /// <summary>
    /// Builds and shows an AlertDialog with optional negative and positive buttons. Each button can
    /// open an Intent, finish the activity, or just close.
    /// </summary>
    public static class AlertDialogCustom
    {
        /// <summary>
        /// Clase Nativa com metodo que exibe um Alert Dialog, tem a facilidade de mapear os ações para os 2 botões.
        /// </summary>
        /// <param name="act">Activity que está sendo exibida</param>
        /// <param name="title">Titulo para aparecer no Dialog</param>
        /// <param name="msg">Msg para aparecer no Dialog</param>
        /// <param name="negButton">Nome do botão Negativo. Não é obrigatório</param>
        /// <param name="posButton">Nome do botão Positivo. Não é obrigatório</param>
        /// <param name="FinishActivityOnNegBtn">Botão Negativo chama a finalização da Activity que esta sendo exibida</param>
        /// <param name="FinishActivityOnPosBtn">Botão Posito chama a finalização da Activity que esta sendo exibida</param>
        /// <param name="onNegIntent">Intent chamada ao clicar no botão negativo</param>
        /// <param name="onPosIntent">Intent chamada ao clicar no botão positivo</param>
        public static void ExibirAlertDialog(Activity act, string title, string msg, string negButton = "",
            string posButton = "", bool FinishActivityOnNegBtn = false, bool FinishActivityOnPosBtn = false,Intent onNegIntent=null, Intent onPosIntent=null)
        {
            AlertDialog.Builder alertMsg = new AlertDialog.Builder(act);
            alertMsg.SetTitle(title);
            alertMsg.SetMessage(msg);
            alertMsg.SetIcon(0);


            // An empty or null label leaves the button out, so a dialog with both empty has no
            // buttons.
            if (!string.IsNullOrEmpty(negButton))
            {
                //Caso exista uma Intent
                if (onNegIntent != null)
                {
                    alertMsg.SetNegativeButton(negButton, (b, e) =>
                    {
                        if (FinishActivityOnNegBtn)
                        {
                            // The flag is set only when the activity also finishes, so an existing
                            // instance of the target comes to the front instead of a new one.
                            onNegIntent.SetFlags(ActivityFlags.ReorderToFront);
                            act.Finish();
                            


                        }
                        // Runs whether or not the activity was finished; Finish only takes effect
                        // after this handler returns.
                        act.StartActivity(onNegIntent);
                    });
                }
                else if (FinishActivityOnNegBtn)
                {
                //Caso apenas deva chamar a finalização da Activity atual
                alertMsg.SetNegativeButton(negButton, (b, e) => act.Finish());
                }
                else
                {
                //caso apenas tenha que fechar o Dialog
				alertMsg.SetNegativeButton(negButton, (b, e) => alertMsg.Dispose());
                }
            }

            if (!string.IsNullOrEmpty(posButton))
            {
                //Caso exista uma Intent
                if (onPosIntent != null)
                {

                    // Home passes the Atualizacao intent here with both finish flags false, so Sim
                    // opens it on top of Home.
                    alertMsg.SetPositiveButton(posButton, (b, e) =>
                    {
                        if (FinishActivityOnPosBtn)
                        {
                            onPosIntent.SetFlags(ActivityFlags.ReorderToFront);
                            act.Finish();
                            
                        }
                        act.StartActivity(onPosIntent);
                    });
                }
                //Caso apenas deva chamar a finalização da Activity atual
                else if (FinishActivityOnPosBtn)
                {
                    alertMsg.SetPositiveButton(posButton, (b, e) => act.Finish());
                }
                else
                {
                //caso apenas tenha que fechar o Dialog
				alertMsg.SetPositiveButton(posButton, (b, e) => alertMsg.Dispose());
                }
            }
			
            alertMsg.Show();

        }

    }
}

var RootDir='';
function $(id) { return document.getElementById(id); }
function cleardiv(el) { el.style.display = 'none'; }
function ajaxPost(url, data, cb) { var x = new XMLHttpRequest(); x.open('POST', url, true); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded'); x.onreadystatechange = function () { if (x.readyState == 4) cb(x.responseText); }; x.send(data); }
function fillSelect(sel, text) { sel.options.length = 0; var rows = text.split('|'); for (var i = 0; i < rows.length; i++) { var p = rows[i].split(','); if (p.length > 1) sel.options.add(new Option(p[1], p[0])); } }
function Confirm(el, html, title, fn) { if (confirm(html.replace(/<[^>]*>/g, " "))) fn(); }
function AddFriend(uid, name, pic, li) { if (confirm('加 ' + name + ' 为好友？')) ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=ApplyFrd&FriendID=' + uid, function (t) { var el = $(li); if (t == '1' && el) el.innerHTML = '已发送好友请求'; else alert(t == '1' ? '已发送好友请求' : '好友请求未能发送'); }); }
function AddFrd(uid, name, pic, cb) { AddFriend(uid, name, pic, ''); }
